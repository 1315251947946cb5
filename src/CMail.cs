/*
 * Opens the device mail composer through a mailto URL whose address comes from interface text 235
 * and whose subject comes from interface text 236. Both platform branches build the same URL.
 */
using UnityEngine;
using System;
using System.Text;

public class CMail
{
    public void SendMail()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            StringBuilder mailField = new StringBuilder();
            mailField.AppendFormat("mailto:{0}", Global.DataMgr.GetInterFaceText(235));
            mailField.AppendFormat("?subject={0}", EscapeURL(Global.DataMgr.GetInterFaceText(236)));

            Application.OpenURL(mailField.ToString());
        }
        else
        {
            StringBuilder mailField = new StringBuilder();
            mailField.AppendFormat("mailto:{0}", Global.DataMgr.GetInterFaceText(235));
            mailField.AppendFormat("?subject={0}", EscapeURL(Global.DataMgr.GetInterFaceText(236)));

            Application.OpenURL(mailField.ToString());
        }
    }

    string EscapeURL(string url)
    {
        // UnityWebRequest.EscapeURL encodes spaces as '+', which mail clients show literally, so
        // they become %20; a literal plus is already encoded as %2B and is unaffected.
        return UnityEngine.Networking.UnityWebRequest.EscapeURL(url).Replace("+", "%20");
    }
}
