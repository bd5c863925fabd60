/// <summary>
/// A level's bus stop: the same get-on/get-off stop as the free-mode one, under the name HandUP
/// uses.
/// </summary>
public class GetOnBusNode : GetOnAndOffBusFreemode
{
}
