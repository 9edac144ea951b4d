/*
 * Keeps the UITexture on this object filled with a Texture2D loaded from the Resources
 * "LanguageUI/" folder while the object is enabled. A static dictionary, shared by all instances,
 * counts how many instances hold each texture, keyed by texture name. Loading adds one to that
 * count; releasing subtracts one and, when the count reaches zero, frees the asset with
 * Resources.UnloadAsset. OnEnable loads by TextureName, OnDisable releases, and LoadTextureNow
 * releases the current texture before loading the next.
 */
using UnityEngine;

public class TextureManager : MonoBehaviour
{
    /// <summary>
    /// When a count drops to zero its key is kept with the value 0, not removed.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, int> TextureDic = new System.Collections.Generic.Dictionary<string, int>();
    public string TextureName;
    public bool isNeedPixelPerfect = true;
    [HideInInspector]
    public UITexture currentTex;
    [HideInInspector]
    public UISprite CurrentSprite;


    void OnEnable()
    {
        GetTexture();
        if (currentTex == null)
        {
            return;
        }
        if (TextureName != string.Empty)
        {
            LoadTextureNow();
        }

    }

    /// <summary>
    /// load texture now
    /// </summary>
    public void LoadTextureNow(string LoadName = "")
    {
        if (currentTex == null)
        {
            GetTexture();
        }
        // Releasing first lowers the old texture's count before mainTexture is replaced, so the
        // old texture can still reach zero and be unloaded.
        UnloadTexture();
        LoadTexture(LoadName);
    }

    /// <summary>
    /// your load logic
    /// </summary>
    void LoadTexture(string LoadName)
    {
        // An empty LoadName falls back to TextureName; a non-empty LoadName is loaded without
        // changing TextureName.
        if (LoadName == string.Empty)
        {
            TextureName = TextureName.Trim('：');
            if (TextureName != string.Empty)
            {
                currentTex.mainTexture = Resources.Load<Texture2D>("LanguageUI/" + TextureName);
            }

        }
        else
        {
            LoadName = LoadName.Trim('：');
            currentTex.mainTexture = Resources.Load<Texture2D>("LanguageUI/" + LoadName);
        }

        if (isNeedPixelPerfect == true)
        {
            currentTex.MakePixelPerfect();
        }

        // When Resources.Load finds nothing at the path, mainTexture is null and no count is
        // added.
        if (currentTex.mainTexture != null)
        {
            if (TextureDic.ContainsKey(currentTex.mainTexture.name))
            {
                TextureDic[currentTex.mainTexture.name] += 1;
            }
            else
            {
                TextureDic.Add(currentTex.mainTexture.name, 1);
            }
        }
    }

    void LoadTextureFromAssetbundles(string LoadName)
    {
    }

    void TextureCount()
    {

        if (isNeedPixelPerfect == true)
        {
            currentTex.MakePixelPerfect();
        }
        if (currentTex.mainTexture != null)
        {
            if (TextureDic.ContainsKey(currentTex.mainTexture.name))
            {
                TextureDic[currentTex.mainTexture.name] += 1;
            }
            else
            {
                TextureDic.Add(currentTex.mainTexture.name, 1);
            }
        }
    }

    void OnDisable()
    {
        UnloadTexture();
    }

    /// <summary>
    /// release texture
    /// </summary>
    void UnloadTexture()
    {
        if ((currentTex != null) && (currentTex.mainTexture != null) && TextureDic.ContainsKey(currentTex.mainTexture.name))
        {
            TextureDic[currentTex.mainTexture.name] -= 1;
            // For example, a count of 1 becomes 0 here, so this instance was the last holder and
            // the asset is unloaded.
            if (TextureDic[currentTex.mainTexture.name] <= 0)
            {
                TextureDic[currentTex.mainTexture.name] = 0;
                UnLoadMainTexture();

            }
        }
        if (currentTex != null)
        {
            // Clearing the reference means a second release, such as OnDisable after
            // LoadTextureNow, finds no texture and cannot subtract again.
            currentTex.mainTexture = null;
        }

    }

    void UnLoadMainTexture()
    {
        Resources.UnloadAsset(currentTex.mainTexture);

    }

    public void GetTexture()
    {
        if (currentTex == null)
        {
            currentTex = gameObject.GetComponent<UITexture>();
        }
    }
}
