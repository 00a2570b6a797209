/*
 * Weapon picker that runs at start. It hides the buttons of locked guns among the first ten types.
 * When fewer than two are unlocked it closes itself and gives the player GunData.TYPE.MAX. A pick
 * passes the chosen type to PlayerController, calls Init on the linked BtSpecial and hides the
 * picker.
 */
using UnityEngine;

public class ChoseWeapon : MonoBehaviour {
    public static ChoseWeapon instance;
    public BtSpecial bt;
    public UIGrid grid;
    void Start () {
        instance = this;
        int count = 0;
        for (int i = 0; i < 10; i++)
        {
            if (GunData.IsLock((GunData.TYPE)i))
            {
                guns[i].SetActive(false);
            }
            else
            {
                count++;
            }
        }

        // With one or no unlocked gun there is nothing to choose, so Deactive runs at once.
        if (count < 2)
        {
            Deactive();
        }
        else
        {
            // Lays out the grid again after buttons have been hidden.
            grid.Reposition();
        }



    }

    public GameObject[] guns;

    public void OnSelectWeapon1()
    {
        ChoseIndex(0);
    }

    public void OnSelectWeapon2()
    {
        ChoseIndex(1);
    }
    public void OnSelectWeapon3()
    {
        ChoseIndex(2);
    }
    public void OnSelectWeapon4()
    {
        ChoseIndex(3);
    }
    public void OnSelectWeapon5()
    {
        ChoseIndex(4);
    }
    public void OnSelectWeapon6()
    {
        ChoseIndex(5);
    }

    public void OnSelectWeapon7()
    {
        ChoseIndex(6);
    }

    /// <summary>
    /// index is cast straight to GunData.TYPE, so OnSelectWeapon1 to OnSelectWeapon7 give types 0
    /// to 6.
    /// </summary>
    void ChoseIndex(int index)
    {
        PlayerController.instance.InitGunData((GunData.TYPE)index);
      
        bt.Init();
        this.gameObject.SetActive(false);
    }

    public void Deactive()
    {
        this.gameObject.SetActive(false);
        PlayerController.instance.InitGunData(GunData.TYPE.MAX);
        bt.Init();
    }
}
