/*
 * Keeps a 1-based selection over five items and shows it in the UI. Each frame, Update copies the
 * selected item's name and every slot icon from itemLibrary into the UI, then lets number keys 1-5
 * change the selection. The Button1-Button5 callbacks set the same selection and also recolour the
 * five buttons. Jump raises the shared Globals.Jump flag for a short pulse, and LoadNewScene loads
 * build index 0, first calling ShowFullPage on LoadAds when the NoAds preference is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Inventory : MonoBehaviour
{
    //Item numbers 1 - 5
    public int selection = 1;
    [System.Serializable]
    public class Item
    {
        public string name;

        public Texture icon;

        public int blockIndex = 1;
    }
    public Text itemNameDisplay;
    public RawImage selectionIcon;
    public RawImage[] equipSlots = new RawImage[5];
    public Item[] itemLibrary = new Item[5];

    public Button Butt1;
    public Button Butt2;
    public Button Butt3;
    public Button Butt4;
    public Button Butt5;

    public GameObject CanvasObj;

    void Update()
    {
        // The selection is 1-based, so it is reduced by one to index the array; it must stay
        // within 1 to 5 and itemLibrary must hold that many entries.
        itemNameDisplay.text = itemLibrary[selection - 1].name;

        // This loop is bounded by equipSlots.Length, so itemLibrary needs at least as many entries
        // as there are slots.
        for (int i = 0; i < equipSlots.Length; i++)
        {
            equipSlots[i].texture = itemLibrary[i].icon;
        }

        // GetKey is true on every frame a key is held, and the checks run in order, so if several
        // keys are held the highest number wins. The icon's x steps by 100 per slot, from -200 for
        // slot 1 to 200 for slot 5, with slot 3 at the centre. The keys do not change the button
        // colours.
        if (Input.GetKey("1"))
        {
            selection = 1;
            selectionIcon.rectTransform.anchoredPosition = new Vector2(-200f, 0);
        }
        if (Input.GetKey("2"))
        {
            selection = 2;
            selectionIcon.rectTransform.anchoredPosition = new Vector2(-100f, 0);
        }
        if (Input.GetKey("3"))
        {
            selection = 3;
            selectionIcon.rectTransform.anchoredPosition = new Vector2(0, 0);
        }
        if (Input.GetKey("4"))
        {
            selection = 4;
            selectionIcon.rectTransform.anchoredPosition = new Vector2(100f, 0);
        }
        if (Input.GetKey("5"))
        {
            selection = 5;
            selectionIcon.rectTransform.anchoredPosition = new Vector2(200f, 0);
        }

    }
    
    /// <summary>
    /// Each handler sets the same selection and icon position as its number key, then colours its
    /// own button green and the other four white.
    /// </summary>
    public void Button1()
    {
        selection = 1;
        selectionIcon.rectTransform.anchoredPosition = new Vector2(-200f, 0);
        Butt1.image.color = Color.green;
        Butt2.image.color = Color.white;
        Butt3.image.color = Color.white;
        Butt4.image.color = Color.white;
        Butt5.image.color = Color.white;
    }
    public void Button2()
    {
        selection = 2;
        selectionIcon.rectTransform.anchoredPosition = new Vector2(-100f, 0);
        Butt1.image.color = Color.white;
        Butt2.image.color = Color.green;
        Butt3.image.color = Color.white;
        Butt4.image.color = Color.white;
        Butt5.image.color = Color.white;
    }
    public void Button3()
    {
        selection = 3;
        selectionIcon.rectTransform.anchoredPosition = new Vector2(0, 0);
        Butt1.image.color = Color.white;
        Butt2.image.color = Color.white;
        Butt3.image.color = Color.green;
        Butt4.image.color = Color.white;
        Butt5.image.color = Color.white;
    }
    public void Button4()
    {
        selection = 4;
        selectionIcon.rectTransform.anchoredPosition = new Vector2(100, 0);
        Butt1.image.color = Color.white;
        Butt2.image.color = Color.white;
        Butt3.image.color = Color.white;
        Butt4.image.color = Color.green;
        Butt5.image.color = Color.white;
    }
    public void Button5()
    {
        selection = 5;
        selectionIcon.rectTransform.anchoredPosition = new Vector2(200f, 0);
        Butt1.image.color = Color.white;
        Butt2.image.color = Color.white;
        Butt3.image.color = Color.white;
        Butt4.image.color = Color.white;
        Butt5.image.color = Color.green;
    }
    /// <summary>
    /// FPSControllerInput reads Globals.Jump each frame into motor.inputJump, so this flag acts as
    /// a held jump until JumpOff clears it.
    /// </summary>
    public void Jump()
    {
        Globals.Jump = true;
        StartCoroutine(JumpOff());
    }
    IEnumerator JumpOff()
    {
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the flag stays set until
        // time runs again.
        yield return new WaitForSeconds(0.03f);
        Globals.Jump = false;
    }
    public void LoadNewScene()
    {
        // PlayerPrefs.GetInt returns 0 for an unset key, so ShowFullPage is also called when NoAds
        // was never saved.
        if (PlayerPrefs.GetInt("NoAds") == 0)
        {
            CanvasObj.GetComponent<LoadAds>().ShowFullPage();
        }
        SceneManager.LoadScene(0);
    }
}
