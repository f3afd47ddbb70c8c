/*
 * Keeps language, sound and alarm settings as strings in one static OptionSave and stores them as
 * JSON in a file under the persistent data path. Load or Initialize must run before GetOption or
 * SetOption, since the field starts null. Load falls back to defaults on any failure and turns
 * sound off when the saved value says so. SetOption changes memory only, so Save is needed to keep
 * a change.
 */
using UnityEngine;
using System;
using System.IO;

public static class PlayerOption
{
    [Serializable]
    public class OptionSave
    {
        public string Lang;
        public string Sound;
        public string AlarmAll;
        public string AlarmGame;

        public OptionSave()
        {
            // Defaults are "ko" when the device language is Korean and "en" otherwise, with every
            // other setting "on".
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                Lang = "ko";
            }
            else
            {
                Lang = "en";
            }
            Sound = "on";
            AlarmAll = "on";
            AlarmGame = "on";
        }
    }

    public enum Option
    {
        Lang = 0,
        Sound,
        AlarmAll,
        AlarmGame,
    }
    static private OptionSave option;

    //getter, setter
    static public string GetOption(Option key)
    {
        switch (key)
        {
            case Option.Lang: return option.Lang;
            case Option.Sound: return option.Sound;
            case Option.AlarmAll: return option.AlarmAll;
            case Option.AlarmGame: return option.AlarmGame;
        }
        // Reached only for a key outside the four enum values.
        return String.Empty;
    }
    static public void SetOption(Option key, string value)
    {
        switch (key)
        {
            case Option.Lang: option.Lang = value; break;
            case Option.Sound: option.Sound = value; break;
            case Option.AlarmAll: option.AlarmAll = value; break;
            case Option.AlarmGame: option.AlarmGame = value; break;
        }
    }

    static public bool IsExist
    {
        get
        {
            return File.Exists(FilePath);
        }
    }
    static string FilePath
    {
        get
        {
            return Application.persistentDataPath + "/PlayerOption";
        }
    }

    static public void Initialize()
    {
        option = new OptionSave();
    }
    /// <summary>
    /// 옵션을 기기에 저장한다.
    /// </summary>
    static public void Save()
    {
        string json = JsonFx.Json.JsonWriter.Serialize(option);
        File.WriteAllText(FilePath, json);
    }
    /// <summary>
    /// 기기에 저장된 옵션을 읽어들인다. 
    /// 기기에 옵션 데이터가 없으면 기본값으로 생성이 된다.
    /// </summary>
    static public void Load()
    {
        try
        {
            string json = File.ReadAllText(FilePath);
            // Any exception here, from a missing file, bad JSON or the sound check, sends control
            // to the catch, which restores defaults.
            option = JsonFx.Json.JsonReader.Deserialize<OptionSave>(json);

            // Only the exact value "off" silences music and effects; other values leave sound as
            // it is.
            if (option.Sound.Equals("off"))
            {
                SoundManager.Instance.BGMSoundOff();
                SoundManager.Instance.EffectSoundOff();
            }
        }
        catch (Exception e)
        {
            DDDebug.Log(e);
            Initialize();
        }
    }
    /// <summary>
    /// 기기에 저장된 옵션 데이터를 삭제한다. 
    /// 이후 옵션은 기본값으로 설정된다.
    /// </summary>
    static public void RemoveFile()
    {
        // Only the file is removed; options already in memory stay until Load or Initialize runs,
        // and a failed delete is just logged.
        if (File.Exists(FilePath))
        {
            try
            {
                File.Delete(FilePath);
            }
            catch (IOException ioEx)
            {
                DDDebug.Log(ioEx.Message);
                return;
            }
        }
    }
}
