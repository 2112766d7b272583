/*
 * Lets the player enter an email and a four-part dotted code, and sets Main.shareware by comparing
 * the packed code with Utilities.GetMask of the email. On enable, both fields are refilled from
 * persisted data and the check runs once. Each later edit of either field reruns the check and
 * writes both values back into Main.Persistent.Data, and disabling the panel saves them. Update
 * toggles the button, its label and the check mark, and swaps the message, about every half pi
 * seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CartPlatformMenu : MonoBehaviour
{
    public Text Title;
    public Text Back;
    public Text message;

    public Image button;
    public Text buttonText;
    public Text checkText;

    public InputField ye;
    public InputField yc;

    void Start()
    {
        Back.text = Localization.Instance().GetText(Localization.TextID.CloseIcon);
        checkText.text = Localization.Instance().GetText(Localization.TextID.SmileIcon);
    }

    float t;
    void OnEnable()
    {
        button.enabled = false;
        buttonText.enabled = false;
        checkText.enabled = false;
        message.text = "";

        ye.text = new string(Main.Persistent.Data.email.ToCharArray());
        if (ye.text.Length != 0)
        {
            // The stored mask is shown as four decimal bytes, lowest byte first: 0x04030201
            // appears as 1.2.3.4.
            int m0 = Main.Persistent.Data.mask0;
            int p0 = (m0) & 0xff;
            int p1 = (m0 >> 8) & 0xff;
            int p2 = (m0 >> 16) & 0xff;
            int p3 = (m0 >> 24) & 0xff;
            yc.text = p0 + "." + p1 + "." + p2 + "." + p3;
        }
        else
               yc.text = "";

        GenerateNewMatrix();

        ye.onValueChanged.AddListener(delegate (string a) { GenerateNewMatrix(); });
        yc.onValueChanged.AddListener(delegate (string a) { GenerateNewMatrix(); });

        // Starting at pi puts t past pi/2, so the first Update refreshes the button and message at
        // once instead of after the interval.
        t = Mathf.PI;

        yc.contentType = Main.shareware ? InputField.ContentType.Standard : InputField.ContentType.Password;
    }

    private void OnDisable()
    {
        Main.Persistent.Save();
    }

    private void GenerateNewMatrix()
    {
        Main.Persistent.Data.email = new string(ye.text.ToCharArray());

        int mask0 = Utilities.GetMask(ye.text);
        int check0 = 0;
        string[] v = yc.text.Split(new char[] { '.' });

        if (v.Length >= 4)
        {
            int value;
            if (Int32.TryParse(v[0], out value))
            {
                check0 = value;
            }
            
            if (Int32.TryParse(v[1], out value))
            {
                check0 = check0 | (value << 8);
            }

            if (Int32.TryParse(v[2], out value))
            {
                check0 = check0 | (value << 16);
            }

            if (Int32.TryParse(v[3], out value))
            {
                check0 = check0 | (value << 24);
            }
        }

        Main.Persistent.Data.mask0 = check0;
        // shareware becomes false only when the packed code equals the mask computed from the
        // email text.
        Main.shareware = check0 != mask0;
    }

    void Update()
    {
        Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.CartTitle));
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Main.Instance().OnBackMenu();
        }

        t += Time.deltaTime;
        if (t > (Mathf.PI * 0.5f))
        {
            bool fs = Main.shareware;
            button.enabled = fs;
            buttonText.enabled = fs;
            checkText.enabled = !fs;

            t = 0;
            message.text = fs ? Localization.Instance().GetText(Localization.TextID.Shareware0) : Localization.Instance().GetText(Localization.TextID.Shareware1);
        }
    }
}
