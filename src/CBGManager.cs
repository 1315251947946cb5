/*
 * Registers itself as Global.BGMgr on Awake and swaps the background texture for a theme, loading
 * it through Global.ResMgr. It then shows one randomly chosen flare overlay and hides the others,
 * clearing their textures.
 */
using UnityEngine;

public class CBGManager : MonoBehaviour
{
    public UITexture[] m_Flares;

    public UITexture BG;

    void Awake() {
        Global.BGMgr = this;
    }

    /// <summary>
    /// An unknown theme only logs a warning, and a texture that fails to load also returns early,
    /// so in both cases the background and flares stay as they were.
    /// </summary>
    public void ChangeBG(EBG_THEMA thema)
    {
        string BGname = "";
        switch(thema)
        {
            case EBG_THEMA.ANIMAL:
                BGname = "bg_animal";
                break;

            case EBG_THEMA.CROP:
                BGname = "bg_crop";
                break;

            case EBG_THEMA.HOUSE:
                BGname = "bg_house";
                break;

            case EBG_THEMA.TREE:
                BGname = "bg_wood";
                break;

            default:
                Debug.LogWarningFormat("out of range... {0}", thema);
                return;
        }

        Texture tex = Global.ResMgr.Load(ERESOURCE_PATH.ERESOURCE_PATH_TEXTURE, BGname) as Texture;
        if (tex == null)
        {
            Debug.LogWarning("tex == null");
            return;
        }

        BG.mainTexture = tex;

        // Random.Range with int arguments excludes the upper bound, so with 3 flares the index is
        // 0, 1 or 2, and the texture name is one-based: index 0 loads Flare_1. A chosen flare that
        // is already active keeps its current texture.
        int RandIdx = Random.Range(0, m_Flares.Length);
        for (int i = 0; i < m_Flares.Length; i++)
        {
            if (RandIdx == i)
            {
                if (m_Flares[i].gameObject.activeSelf == false)
                {
                    m_Flares[i].gameObject.SetActive(true);

                    string flareName = string.Format("Flare_{0}", i + 1);
                    Texture flare = Global.ResMgr.Load(ERESOURCE_PATH.ERESOURCE_PATH_TEXTURE, flareName) as Texture;
                    if (flare == null)
                    {
                        Debug.LogWarning("tex == null");
                        return;
                    }

                    m_Flares[i].mainTexture = flare;
                }
            }
            else
            {
                if (m_Flares[i].gameObject.activeSelf)
                {
                    m_Flares[i].gameObject.SetActive(false);
                    m_Flares[i].mainTexture = null;
                }
            }
        }
    }
}
