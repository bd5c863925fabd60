/*
 * A RandomActions subclass that adds no members of its own.
 */
using UnityEngine;

public class FlyRewards : RandomActions
{

}
