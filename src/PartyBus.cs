/*
 * Applies a car record's appearance and handling to shared body and wheel materials and to the
 * wheel objects. On Awake it applies the saved paint, wheel and skin for the record named CarName.
 * It also registers as an observer under four names that match its refresh methods, covering a
 * full refresh and previews of a temporary wheel, paint or skin. Textures load from Resources
 * under CarTex: paint in a folder per car number, wheels directly under CarTex, and skins under
 * CarTex/skin.
 */
using UnityEngine;
using GameDataEditor;

public class PartyBus : MonoBehaviour
{
    public Material body;
    public Material wheel;
    /// <summary>
    /// 板子对象
    /// </summary>
    public GameObject[] borads;
    /// <summary>
    /// 板子容器
    /// </summary>
    public GameObject[] boradHolders;
    /// <summary>
    /// 轮子模型
    /// </summary>
    public Mesh[] wheelMeshes;
    /// <summary>
    /// 轮子材质
    /// 注：和轮子模型的索引对应，
    /// 生成时，传入索引值，可获得模型和材质
    /// </summary>
    public Material[] wheelmaterials;
    public GameObject[] wheels;
    /// <summary>
    /// 车灯
    /// </summary>
    public Transform lan;
    /// <summary>
    /// 炸弹当前的连接对象
    /// </summary>
    public GameObject nowConnetBody;
    public string CarName = "car1";
    void Awake()
    {
        FreashPartyBusSurface();
        NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface_Temp_Wheel");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface_Temp_Color");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface_Temp_Skin");
    }

    public void FreashPartyBusSurface()
    {
        GameDataEditor.GDECarData carData;
        Main.Sington().GetGameDate().TryGetCustom(CarName, out carData);
        // 判断得到的数据不为空
        if (carData != null)
        {
            Texture tex;
            // The paint folder is one-based, so car number 0 reads textures from CarTex/1/.
            string index = string.Empty + (carData.number + 1);
            tex = (Texture)Resources.Load("CarTex/" + index + "/" + carData.nowpaint.resouce);
            body.SetTexture("_MainTex", tex);
            tex = (Texture)Resources.Load("CarTex/" + carData.nowwheel.resouce);
            wheel.SetTexture("_MainTex", tex);

            // The same wheel resouce string names the wheel texture and, parsed as an integer,
            // picks the mesh and material, so it must hold a whole number.
            ChangeWheel(carData.nowwheel.resouce);


            tex = (Texture)Resources.Load("CarTex/skin/" + carData.nowskin.resouce);
            body.SetTexture("_Detail", tex);

            if (GetComponent<RCCCarControllerV2>() != null)
            {
                // Handling grows linearly with upgrade level. For example, handl 20, handlAdd 2
                // and nowLevel 3 give a steerAngle of 26, and maxspeed follows the same rule.
                GetComponent<RCCCarControllerV2>().steerAngle = carData.handl + carData.nowLevel * carData.handlAdd;
                GetComponent<RCCCarControllerV2>().maxspeed = carData.speed + carData.nowLevel * carData.speedAdd;
            }
        }
    }

    public void ChangeWheel(string cardataWheelIndex)
    {
        // 因为轮子和轮子材质数组是连续的，从数字1开始
        int index = System.Convert.ToInt32(cardataWheelIndex) - 1;
        // Example: resouce "2" gives index 1, and every wheel gets wheelMeshes[1] and
        // wheelmaterials[1].
        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].GetComponent<MeshFilter>().mesh = wheelMeshes[index];
            wheels[i].GetComponent<MeshRenderer>().material = wheelmaterials[index];
        }
    }

    /// <summary>
    /// The temporary previews swap textures only. Unlike the full refresh, they leave wheel meshes
    /// and handling unchanged.
    /// </summary>
    public void FreashPartyBusSurface_Temp_Wheel()
    {
        GameDataEditor.GDECarData carData;
        Main.Sington().GetGameDate().TryGetCustom(CarName, out carData);
        if (carData != null)
        {
            Texture tex = (Texture)Resources.Load("CarTex/" + carData.tempwheel.resouce);
            wheel.SetTexture("_MainTex", tex);
        }
    }

    public void FreashPartyBusSurface_Temp_Color()
    {
        GameDataEditor.GDECarData carData;
        Main.Sington().GetGameDate().TryGetCustom(CarName, out carData);
        if (carData != null)
        {
            Texture tex = (Texture)Resources.Load("CarTex/" + (carData.number + 1) + "/" + carData.temppaint.resouce);
            body.SetTexture("_MainTex", tex);
        }
    }

    public void FreashPartyBusSurface_Temp_Skin()
    {
        GameDataEditor.GDECarData carData;
        Main.Sington().GetGameDate().TryGetCustom(CarName, out carData);
        if (carData != null)
        {
            Texture tex = (Texture)Resources.Load("CarTex/skin/" + carData.tempskin.resouce);
            body.SetTexture("_Detail", tex);
        }
    }

}
