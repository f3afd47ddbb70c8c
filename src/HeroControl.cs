/*
 * Drives a hero's SmoothMoves bone animation by swapping part textures and by playing, queueing
 * and stopping clips. ModifyParts picks one atlas from the class and the icon-capture flag. It
 * then passes each part name to SetParts, which uses FindHeroPartsName to find the base texture
 * that part replaces. SetParts swaps only after CheackPartsAtlas finds both textures in that
 * atlas. The Set*Parts methods pick a random variant and swap fixed texture names, while test
 * mode, drawn by OnGUI, blocks PlayAnimation calls not marked as tests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroControl : MonoBehaviour
{
    /// <summary>
    /// Variant choice for the random Set*Parts methods: BASE leaves the texture as it is, and TYPE3
    /// is never drawn by them.
    /// </summary>
    public enum PARTS_TYPE {
        BASE,
        TYPE1,
        TYPE2,
        TYPE3,
    }

    public SmoothMoves.BoneAnimation m_boneHeroController;

    [HideInInspector]
    public PARTS_TYPE m_eHead;
    [HideInInspector]
    public PARTS_TYPE m_eBody;
    [HideInInspector]
    public PARTS_TYPE m_eShield;
    [HideInInspector]
    public PARTS_TYPE m_eWeapon;

    [HideInInspector]
    public Texture[] m_texHead;
    [HideInInspector]
    public Texture[] m_texBody;
    [HideInInspector]
    public Texture[] m_texShield;
    [HideInInspector]
    public Texture[] m_texWeapon;

    /// <summary>
    /// When true, PlayAnimation ignores calls without bTest, and OnGUI draws the test overlay with
    /// m_TestAnim.
    /// </summary>
    bool m_TestMode;
    string m_TestAnim;

    public void ModifyParts(HeroClassType iClassType, List<string> listPartsName, bool isIconCapture = true)
    {
        string strAtlas = string.Empty;
        // Unknown classes share the Warrior branch, so they fall back to the knight atlases;
        // isIconCapture, true by default, selects the Profile_ atlases, and false selects the
        // _Atlas ones.
        switch (iClassType)
        {
            case HeroClassType.Warrior:
            default:
                strAtlas = (isIconCapture == false) ? "Knight_Atlas" : "Profile_knight";
                break;
            case HeroClassType.Wizard:
                strAtlas = (isIconCapture == false) ? "Magician_Atlas" : "Profile_magician";
                break;
            case HeroClassType.Archer:
                strAtlas = (isIconCapture == false) ? "Archer_Atlas" : "Profile_archer";
                break;
        }

        // Each name is handled on its own, so a name that is empty, "0", unknown or absent from
        // the atlas is skipped without stopping the rest.
        foreach (string partsName in listPartsName)
        {
            SetParts(strAtlas, partsName);
        }
    }

    /// <summary>
    /// Returns true only when the first atlas named strAtlasName holds both the current and the new
    /// texture; the loop breaks at that first name match, so a later atlas with the same name is
    /// never searched, and no match at all gives false.
    /// </summary>
    private bool CheackPartsAtlas(string strAtlasName, string strCurrentParts, string strChangeParts)
    {
        bool checkFlag = false;

        foreach (var atlas in m_boneHeroController.textureAtlases)
        {
            if (atlas.name.Equals(strAtlasName))
            {
                if (CheackPartsTexture(atlas, strCurrentParts))
                {
                    if (CheackPartsTexture(atlas, strChangeParts))
                    {
                        checkFlag = true;
                    }
                }
                break;
            }
        }

        return checkFlag;
    }

    /// <summary>
    /// Linear, case-sensitive search of the atlas's texture names for an exact match.
    /// </summary>
    private bool CheackPartsTexture(SmoothMoves.TextureAtlas texAtlas, string strCheckImageName)
    {
        bool checkFlag = false;

        foreach (var name in texAtlas.textureNames)
        {
            if (name.Equals(strCheckImageName))
            {
                checkFlag = true;
                break;
            }
        }

        return checkFlag;
    }

    private void SetParts(string strAtlasName, string strChangeParts)
    {
        // Empty parts and the "0" value mean there is nothing to swap.
        if (string.IsNullOrEmpty(strChangeParts) || strChangeParts == null) return;
        if (strChangeParts == "0") return;

        // The base texture now on the bone is derived from the new name; for example, "head02_red"
        // maps to "head02_basic".
        string strCurrentParts = FindHeroPartsName(strChangeParts);
        if (strCurrentParts == null)
        {
            DDDebug.Log("Not Found Change Parts Name : " + strChangeParts);
            return;
        }

        // Both textures must exist in the atlas before SwapTexture is asked to replace one with
        // the other.
        if (CheackPartsAtlas(strAtlasName, strCurrentParts, strChangeParts) == true)
        {
            m_boneHeroController.SwapTexture(strAtlasName, strCurrentParts, strAtlasName, strChangeParts);
        }
    }

    /// <summary>
    /// Substring tests run in this order and the first hit wins, so a name containing both "head01"
    /// and "head02" maps to "head01_basic"; a name matching none gives null, which SetParts logs
    /// and skips.
    /// </summary>
    private string FindHeroPartsName(string strChangeParts)
    {
        if (strChangeParts.Contains("body01")) return "body01_basic";

        if (strChangeParts.Contains("head01")) return "head01_basic";
        if (strChangeParts.Contains("head02")) return "head02_basic";

        if (strChangeParts.Contains("leftarm01")) return "leftarm01_basic";

        if (strChangeParts.Contains("leg01")) return "leg01_basic";

        if (strChangeParts.Contains("rightarm01")) return "rightarm01_basic";

        if (strChangeParts.Contains("weapon01")) return "weapon01_basic";
        if (strChangeParts.Contains("weapon02")) return "weapon02_basic";

        if (strChangeParts.Contains("eye01")) return "eye01_basic";
        if (strChangeParts.Contains("eye02")) return "eye02_basic";

        return null;
    }

    void SetHeadParts()
    {
        // Random.Range with int arguments excludes the maximum, so this draws 0 to 2: BASE, TYPE1
        // or TYPE2.
        PARTS_TYPE eType = (PARTS_TYPE)UnityEngine.Random.Range(0, (int)PARTS_TYPE.TYPE2 + 1);
        switch (eType)
        {
            case PARTS_TYPE.BASE:
                break;
            case PARTS_TYPE.TYPE1:
                m_boneHeroController.SwapTexture("aaa", "head01", "aaa", "head02");
                break;
            case PARTS_TYPE.TYPE2:
                m_boneHeroController.SwapTexture("aaa", "head01", "aaa", "head03");
                break;
        }// end switch
    }

    void SetBodyParts()
    {
        // Draws only BASE or TYPE1, since the upper bound TYPE1 + 1 is excluded.
        PARTS_TYPE eType = (PARTS_TYPE)UnityEngine.Random.Range(0, (int)PARTS_TYPE.TYPE1 + 1);
        switch (eType)
        {
            case PARTS_TYPE.BASE:
                break;
            case PARTS_TYPE.TYPE1:
                m_boneHeroController.SwapTexture("aaa", "body01", "aaa", "body03");
                break;
        }// end switch
    }

    void SetShieldParts()
    {
        PARTS_TYPE eType = (PARTS_TYPE)UnityEngine.Random.Range(0, (int)PARTS_TYPE.TYPE2 + 1);
        switch (eType)
        {
            case PARTS_TYPE.BASE:
                break;
            case PARTS_TYPE.TYPE1:
                m_boneHeroController.SwapTexture("aaa", "shield01", "aaa", "shield02");
                break;
            case PARTS_TYPE.TYPE2:
                m_boneHeroController.SwapTexture("aaa", "shield01", "aaa", "shield03");
                break;
        }// end switch
    }

    void SetWeaponParts()
    {
        PARTS_TYPE eType = (PARTS_TYPE)UnityEngine.Random.Range(0, (int)PARTS_TYPE.TYPE2 + 1);
        switch (eType)
        {
            case PARTS_TYPE.BASE:
                break;
            case PARTS_TYPE.TYPE1:
                m_boneHeroController.SwapTexture("aaa", "weapon01", "aaa", "weapon02");
                break;
            case PARTS_TYPE.TYPE2:
                m_boneHeroController.SwapTexture("aaa", "weapon01", "aaa", "weapon03");
                break;

        }// end switch
    }

    /// <summary>
    /// As a coroutine it must run through StartCoroutine; it waits fDelay seconds of scaled time,
    /// then calls PlayAnimation without the test flag, so test mode drops it.
    /// </summary>
    public System.Collections.IEnumerator PlayAnimationSchedule(string strAniName, bool bLoop = false, float fDelay = 0.1f)
    {
        yield return new WaitForSeconds(fDelay);
        PlayAnimation(strAniName, bLoop);
    }

    public void PlayAnimation(string strAniName, bool bLoop = false, bool bTest = false)
    {
        // In test mode only calls with bTest set get through.
        if (m_TestMode == true && !bTest)
            return;

        m_boneHeroController.Play(strAniName);
        // With bLoop false the wrap mode is not touched, so it keeps whatever an earlier looped
        // call set.
        if (bLoop)
        {
            m_boneHeroController.mAnimation.wrapMode = WrapMode.Loop;
        }
    }

    public void PlayAnimationQueued(string strAniName, bool bLoop = false)
    {
        // Queues the clip after the current one; test mode does not block this path.
        m_boneHeroController.PlayQueued(strAniName);
        if (bLoop)
        {
            m_boneHeroController.mAnimation.wrapMode = WrapMode.Loop;
        }
    }

    public bool IsPlayAnimation()
    {
        return m_boneHeroController.isPlaying;
    }

    public bool IsPlayAnimation(string name)
    {
        return m_boneHeroController.IsPlaying(name);
    }

    public void Stop()
    {
        m_boneHeroController.Stop();
    }

    void OnGUI()
    {
        // A green label shows the test clip and a red label lists the numbered clip names; nothing
        // is drawn outside test mode.
        if (m_TestMode)
        {
            string strTemp;
            strTemp = "Anim Test : ON\n" + m_TestAnim;
            GUI.color = Color.green;
            GUI.Label(new Rect(10, 50, 400, 100), strTemp);
            GUI.color = Color.red;
            GUI.Label(new Rect(10, 100, 400, 500), "1. idle \n2. attack \n3. critical \n4. damage \n5. death \n6. raidatk \n7. victory \n8. aurora");
        }
    }

    void Update()
    {
    }
}
