using UnityEngine;
using System;

public class GlobalUtill
{
    public static void GameObjectActive(GameObject Obj, bool bActive)
    {
        if (Obj.activeSelf != bActive)
        {
            Obj.SetActive(bActive);
        }
    }

    // Disk full: the low word of the HRESULT is ERROR_HANDLE_DISK_FULL (0x27) or ERROR_DISK_FULL (0x70).
    public static bool IsDiskFull(Exception Ex)
    {
        int Hr = System.Runtime.InteropServices.Marshal.GetHRForException(Ex) & 0xFFFF;
        return (Hr == 0x27) || (Hr == 0x70);
    }
}
