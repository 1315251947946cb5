using System;

// Shared state of a multi-part load: CDataManager counts the loaded parts and calls Complete.
public class IGlobal
{
    public class CLoadCounter
    {
        public int CurLoadCnt;
        public Action Complete;
    }

    private static CLoadCounter g_LoadCounter;
    public static CLoadCounter LoadCounter
    {
        get
        {
            if (g_LoadCounter == null)
            {
                g_LoadCounter = new CLoadCounter();
            }
            return g_LoadCounter;
        }
    }

    public static void DestroyLoadCounter()
    {
        g_LoadCounter = null;
    }
}
