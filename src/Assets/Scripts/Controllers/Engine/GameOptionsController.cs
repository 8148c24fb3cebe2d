/*
 * Persists player settings in Unity PlayerPrefs through three wrappers, each pairing one key with
 * an in-memory value. Load binds the key and either reads the stored value or writes the given
 * default; SetValue changes only memory, and Save writes it back. GameOptionsController is a
 * singleton that owns one wrapper per setting. LoadGameOptions must run before any Save, because
 * Load is what assigns each key, and it acts only once. Callers change values through the
 * controller's setters, and the Update methods then save everything and, for screen and audio,
 * apply the values to the engine.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Engine.SteamWorkshop;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.TaskManager;
using System;
using UnityEngine;
using Steamworks;
using Assets.Scripts.Core;

using Application = UnityEngine.Application;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controllers.Engine
{
    /// <summary>
    /// Caches one integer PlayerPrefs entry. optionKey stays null until Load runs, so Save must not
    /// be called before it.
    /// </summary>
    public class GameOptionInt
    {
        private string optionKey;
        private int value;

        public GameOptionInt()
        {
        }

        /// <summary>
        /// Reads the stored int if the key exists; otherwise stores defaultValue and uses it. For
        /// example, Load("musicVolume", 100) writes 100 on first run, and on later runs returns
        /// whatever Save last wrote.
        /// </summary>
        public void Load(string key, int defaultValue)
        {
            bool correctData = false;
            bool hasKey = false;
            optionKey = key;
            try
            {
                if (PlayerPrefs.HasKey(optionKey))
                {
                    hasKey = true;
                    value = PlayerPrefs.GetInt(optionKey);
                    correctData = true;
                }
            }
            catch (Exception e)
            {
                Debug.Log("GameOptionToggle Error " + e);
            }

            // A key that exists but could not be read is deleted, so the default branch below
            // rewrites it with defaultValue.
            if (hasKey && !correctData)
            {
                PlayerPrefs.DeleteKey(optionKey);
                hasKey = false;
            }

            if (!hasKey)
            {
                PlayerPrefs.SetInt(optionKey, defaultValue);
                this.value = defaultValue;
            }
        }

        public int GetValue()
        {
            return value;
        }

        public void SetValue(int val)
        {
            value = val;
        }

        /// <summary>
        /// int.Parse throws on null or non-numeric text such as "abc", and value then keeps its
        /// previous number. "75" gives 75.
        /// </summary>
        public void SetValue(string val)
        {
            value = int.Parse(val);
        }

        public void Save()
        {
            PlayerPrefs.SetInt(optionKey, value);
        }
    }


    /// <summary>
    /// Follows the same load and save pattern as GameOptionInt, for a string entry. A stored empty
    /// string counts as a valid value and is kept.
    /// </summary>
    public class GameOptionStr
    {
        private string optionKey;
        private string value;

        public GameOptionStr()
        {
        }

        public void Load(string key, string defaultValue)
        {
            bool correctData = false;
            bool hasKey = false;
            optionKey = key;
            try
            {
                if (PlayerPrefs.HasKey(optionKey))
                {
                    hasKey = true;
                    value = PlayerPrefs.GetString(optionKey);
                    correctData = true;
                }
            }
            catch (Exception e)
            {
                Debug.Log("GameOptionToggle Error " + e);
            }

            if (hasKey && !correctData)
            {
                PlayerPrefs.DeleteKey(optionKey);
                hasKey = false;
            }

            if (!hasKey)
            {
                PlayerPrefs.SetString(optionKey, defaultValue);
                this.value = defaultValue;
            }
        }

        public string GetValue()
        {
            return value;
        }

        public void Save()
        {
            PlayerPrefs.SetString(optionKey, value);
        }

        public void SetValue(string val)
        {
            value = val;
        }
    }


    /// <summary>
    /// Stores a boolean setting in PlayerPrefs as the strings "on" or "off". It keeps the bool
    /// (value) and its text form (valueStr) side by side.
    /// </summary>
    public class GameOptionToggle
    {
        private string optionKey;
        private bool value;
        private string valueStr;

        public GameOptionToggle()
        {
        }

        public void Load(string key, string defaultValue)
        {
            bool correctData = false;
            bool hasKey = false;
            optionKey = key;
            try
            {
                if (PlayerPrefs.HasKey(optionKey))
                {
                    hasKey = true;
                    valueStr = PlayerPrefs.GetString(optionKey);
                    // A stored string other than "on" or "off" counts as corrupt. The throw lands
                    // in the catch below, correctData stays false, and the key is replaced by
                    // defaultValue.
                    if (ParseValue(valueStr) == false)
                    {
                        throw new ArgumentException("Parameter cannot be null", "original");
                    }
                    
                    correctData = true;
                }
            }
            catch (Exception e)
            {
                Debug.Log("GameOptionToggle Error " + e);
            }

            if (hasKey && !correctData)
            {
                PlayerPrefs.DeleteKey(optionKey);
                hasKey = false;
            }

            if (!hasKey)
            {
                PlayerPrefs.SetString(optionKey, defaultValue);
                // Sets the bool from defaultValue; valueStr is then assigned defaultValue
                // directly.
                ParseValue(defaultValue);
                valueStr = defaultValue;
            }
        }

        /// <summary>
        /// Returns true only for exactly "on" or "off", since Equals is case-sensitive. Null
        /// returns false and leaves value untouched. Any other string first clears value to false,
        /// so "On" returns false and leaves value == false.
        /// </summary>
        private bool ParseValue(string val)
        {
            if (val == null)
            {
                return false; 
            }
            value = false;
            if (val.Equals("on"))
            {
                value = true;
                return true;
            }
            else if (val.Equals("off"))
            {
                value = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets both forms together: true becomes "on" and false becomes "off".
        /// </summary>
        private void ParseValue(bool val)
        {
            value = val;
            valueStr = "off";
            if (value)
            {
                valueStr = "on";
            }
        }

        public bool IsEnabled()
        {
            return value;
        }

        public string GetValue()
        {
            return valueStr;
        }

        /// <summary>
        /// valueStr is only replaced when ParseValue accepts the text.
        /// </summary>
        public void SetValue(string val)
        {
            if (ParseValue(val))
            {
                valueStr = val;
            }
        }

        public void SetValue(bool val)
        {
            ParseValue(val);
        }

        public void Save()
        {
            PlayerPrefs.SetString(optionKey, GetValue());
        }
    }


    /// <summary>
    /// Singleton that holds every game option. Defaults live in the def* fields and PlayerPrefs
    /// keys in the constants above.
    /// </summary>
    public class GameOptionsController
    {
        private const string RESOLUTION_KEY = "resolution";
        private const string SCREEN_WIDTH_KEY = "screen_width";
        private const string SCREEN_HEIGHT_KEY = "screen_height";
        private const string FULLSCREEN_KEY = "fullscreen";

        private const string MUSIC_VOLUME_KEY = "musicVolume";
        private const string SOUND_VOLUME_KEY = "soundVolume";
        private const string VOICEOVER_VOLUME_KEY = "voiceoverVolume";

        private const string LANGUAGE_KEY = "language";

        private const string TWITCH_KEY = "twitch";
        private const string TWITCH_OFFLINE_KEY = "twitch_offline";
        private const string TWITCH_OAUTH_KEY = "twitch_oauth";
        private const string TWITCH_NICKNAME_KEY = "twitch_nickname";
        private const string TWITCH_CHAT_KEY = "twitch_chat";
        private const string TWITCH_VOTE_DURATION_KEY = "twitch_vote_duration";
        private const string TWITCH_PAUSE_DURATION_KEY = "twitch_pause_duration";

        private bool isLoaded;
        /// <summary>
        /// Set once CheckValidResolution has fallen back to the first supported resolution. After
        /// that, the check returns immediately.
        /// </summary>
        private bool isResolutionForsed;

        private GameOptionInt screenWidth = new GameOptionInt();
        private GameOptionInt screenHeight = new GameOptionInt();
        private GameOptionInt musicVolume = new GameOptionInt();
        private GameOptionInt soundVolume = new GameOptionInt();
        private GameOptionInt voiceoverVolume = new GameOptionInt();

        private GameOptionStr language = new GameOptionStr();

        /// <summary>
        /// Text form "WIDTHxHEIGHT" of screenWidth and screenHeight. LoadGameOptions rebuilds it
        /// from the stored values.
        /// </summary>
        private string resolution = "1280x720";
        private GameOptionToggle fullscreen = new GameOptionToggle();

        private GameOptionToggle twitch = new GameOptionToggle();
        private GameOptionToggle twitchOffline = new GameOptionToggle();
        private GameOptionToggle twitchChat = new GameOptionToggle();
        /// <summary>
        /// Never loaded or saved here; LoadGameOptions sets it to true each time it runs.
        /// </summary>
        private GameOptionToggle twitchPositionTop = new GameOptionToggle();

        private GameOptionStr twitchOauth = new GameOptionStr();
        private GameOptionStr twitchNickname = new GameOptionStr();

        private GameOptionInt twitchVoteDuration = new GameOptionInt();
        private GameOptionInt twitchPauseDuration = new GameOptionInt();

        private int defWidth = 1280;
        private int defHeight = 720;
        private string defFullscreen = "off";

        private int defMusicVolume = 100;
        private int defSoundVolume = 100;
        private int defVoiceoverVolume = 100;

        private string defLanguage = "platform";

        private string defTwitch = "off";
        private string defTwitchOffline = "off";
        private string defTwitchPositionTop = "on";
        private string defTwitchChat = "off";
        private string defTwitchOauth = string.Empty;
        private string defTwitchNickname = string.Empty;

        private int defTwitchVoteDuration = 60;
        private int defTwitchPauseDuration = 60;

        public GameOptionsController()
        {
        }

        /// <summary>
        /// Created eagerly by the static initializer, so Instance never returns null.
        /// </summary>
        private static GameOptionsController instance = new GameOptionsController();

        public static GameOptionsController Instance
        {
            get { return instance; }
        }

        public string Resolution
        {
            get
            {
                return resolution;
            }
            set
            {               
                // The string is stored first and then split into screenWidth and screenHeight.
                // Nothing is saved or applied until UpdateScreenOptions runs.
                resolution = value;
                ParseResolution(resolution);
            }
        }

        public string Fullscreen
        {
            get
            {
                return fullscreen.GetValue();
            }
            set
            {
                fullscreen.SetValue(value);
            }
        }

        public string Language
        {
            get
            {
                // Resolves the stored value on each read, so "platform" yields the system language
                // code rather than the literal string.
                return GetLanguageFromPlatformOrOptions();
            }
            set
            {
                language.SetValue(value);
            }
        }

        public void SetMusicVolume(string vol)
        {
            musicVolume.SetValue(vol);
        }

        /// <summary>
        /// Returns the stored integer widened to float, so the default 100 becomes 100f; no scaling
        /// happens here. The sound and voiceover getters below work the same way.
        /// </summary>
        public float GetMusicVolume()
        {
            return musicVolume.GetValue();
        }

        public void SetSoundVolume(string vol)
        {
            soundVolume.SetValue(vol);
        }

        public float GetSoundVolume()
        {
            return soundVolume.GetValue();
        }

        public void SetVoiceoverVolume(string vol)
        {
            voiceoverVolume.SetValue(vol);
        }

        public float GetVoiceoverVolume()
        {
            return voiceoverVolume.GetValue();
        }

        public void SetTwitchEnable(bool enable)
        {
            twitch.SetValue(enable);
        }

        public void SetTwitchOfflineEnable(bool enable)
        {
            twitchOffline.SetValue(enable);
        }

        public void SetTwitchPositionTop(bool enable)
        {
            twitchPositionTop.SetValue(enable);
        }

        public bool IsTwitchEnable()
        {
            return twitch.IsEnabled();
        }

        public bool IsTwitchOfflineEnable()
        {
            return twitchOffline.IsEnabled();
        }

        public bool IsTwitchPositionTopEnable()
        {
            return twitchPositionTop.IsEnabled();
        }

        public void SetTwitchChatEnable(bool enable)
        {
            twitchChat.SetValue(enable);
        }

        public bool IsTwitchChatEnable()
        {
            return twitchChat.IsEnabled();
        }

        public string TwitchOauth
        {
            get
            {
                return twitchOauth.GetValue();
            }
            set
            {
                twitchOauth.SetValue(value);
            }
        }

        public string TwitchNickName
        {
            get
            {
                return twitchNickname.GetValue();
            }
            set
            {
                twitchNickname.SetValue(value);
            }
        }

        #region TWITCH DURATIONS SETTINGS
        /// <summary>
        /// Parses "M:SS" into seconds, so "1:30" gives 1*60+30 = 90. Text without a colon leaves
        /// the setting unchanged, parts after the second are ignored, and non-numeric parts make
        /// int.Parse throw.
        /// </summary>
        public void SetTwitchVoteDuration(string value)
        {
            string[] splittedDuration = value.Split(':');
            
            if (splittedDuration.Length > 1)
            {
                int duration = int.Parse(splittedDuration[0]) * 60 + int.Parse(splittedDuration[1]);
                twitchVoteDuration.SetValue(duration);
            }
        }

        /// <summary>
        /// Uses the same "M:SS" parsing as the vote duration and stores the result in
        /// twitchPauseDuration.
        /// </summary>
        public void SetTwitchPauseDuration(string value)
        {
            string[] splittedDuration = value.Split(':');

            if (splittedDuration.Length > 1)
            {
                int duration = int.Parse(splittedDuration[0]) * 60 + int.Parse(splittedDuration[1]);
                twitchPauseDuration.SetValue(duration);
            }
        }

        /// <summary>
        /// Formats the stored seconds as "0M:SS": 90 gives minutes 1 and seconds 30, so "01:30",
        /// and 5 gives "00:05". A "0" is always prefixed, so 600 seconds gives "010:00".
        /// </summary>
        public string GetTwitchVoteDuration()
        {
            int vMinutes = twitchVoteDuration.GetValue() / 60;
            int vSeconds = twitchVoteDuration.GetValue() - vMinutes * 60;

            string vSecondsString = vSeconds.ToString();
            if (vSeconds < 10)
            {
                vSecondsString = "0" + vSeconds;
            }

            return "0" + vMinutes + ":" + vSecondsString;
        }

        public int GetTwitchVoteDurationInt()
        {
            return twitchVoteDuration.GetValue();
        }

        /// <summary>
        /// Uses the same formatting as GetTwitchVoteDuration, applied to twitchPauseDuration.
        /// </summary>
        public string GetTwitchPauseDuration()
        {
            int vMinutes = twitchPauseDuration.GetValue() / 60;
            int vSeconds = twitchPauseDuration.GetValue() - vMinutes * 60;

            string vSecondsString = vSeconds.ToString();
            if (vSeconds < 10)
            {
                vSecondsString = "0" + vSeconds;
            }

            return "0" + vMinutes + ":" + vSecondsString;
        }

        public int GetTwitchPauseDurationInt()
        {
            return twitchPauseDuration.GetValue();
        }
        #endregion

        /// <summary>
        /// Runs once per process, because isLoaded makes later calls return at once. Each Load
        /// writes any missing key with its default.
        /// </summary>
        public void LoadGameOptions()
        {
            if (isLoaded)
            {
                return;
            }

            // First pass: missing width and height keys are stored as the monitor's current
            // resolution.
            screenWidth.Load(SCREEN_WIDTH_KEY, Screen.currentResolution.width);
            screenHeight.Load(SCREEN_HEIGHT_KEY, Screen.currentResolution.height);
            fullscreen.Load(FULLSCREEN_KEY, defFullscreen);

            // The keys exist by now from the lines above, so these calls read the stored values
            // back. defWidth and defHeight apply only if that read throws; the repeated fullscreen
            // load works the same way.
            screenWidth.Load(SCREEN_WIDTH_KEY, defWidth);
            screenHeight.Load(SCREEN_HEIGHT_KEY, defHeight);
            // Keeps Resolution in step with the loaded width and height before any caller reads
            // it.
            SetResolutionStr(screenWidth.GetValue(), screenHeight.GetValue());
            fullscreen.Load(FULLSCREEN_KEY, defFullscreen);

            musicVolume.Load(MUSIC_VOLUME_KEY, defMusicVolume);
            soundVolume.Load(SOUND_VOLUME_KEY, defSoundVolume);
            voiceoverVolume.Load(VOICEOVER_VOLUME_KEY, defVoiceoverVolume);
            language.Load(LANGUAGE_KEY, defLanguage);

            twitch.Load(TWITCH_KEY, defTwitch);
            twitchOffline.Load(TWITCH_OFFLINE_KEY, defTwitchOffline);
            twitchOauth.Load(TWITCH_OAUTH_KEY, defTwitchOauth);
            twitchNickname.Load(TWITCH_NICKNAME_KEY, defTwitchNickname);
            twitchChat.Load(TWITCH_CHAT_KEY, defTwitchChat);

            twitchVoteDuration.Load(TWITCH_VOTE_DURATION_KEY, defTwitchVoteDuration);
            twitchPauseDuration.Load(TWITCH_PAUSE_DURATION_KEY, defTwitchPauseDuration);

            // twitchPositionTop has no stored key, so it is forced on at every load instead.
            twitchPositionTop.SetValue(true);

            isLoaded = true;

            // Called after isLoaded is set; it only saves, so it does not re-enter this method,
            // and it writes every loaded value back.
            UpdateGameOptions();
        }

        /// <summary>
        /// Writes each loaded option to PlayerPrefs; twitchPositionTop is not among them.
        /// </summary>
        public void SaveGameOptions()
        {
            screenWidth.Save();
            screenHeight.Save();
            fullscreen.Save();

            musicVolume.Save();
            soundVolume.Save();
            voiceoverVolume.Save();

            language.Save();

            twitch.Save();
            twitchOffline.Save();
            twitchOauth.Save();
            twitchNickname.Save();
            twitchChat.Save();

            twitchVoteDuration.Save();
            twitchPauseDuration.Save();
        }

        public void UpdateGameOptions()
        {
            SaveGameOptions();
        }

        /// <summary>
        /// Saves first, then applies the stored width, height and fullscreen flag to the screen.
        /// </summary>
        public void UpdateScreenOptions()
        {
            SaveGameOptions();
            ChangeScreenResolution();
        }

        /// <summary>
        /// Saves first, then asks AudioController to refresh its volumes.
        /// </summary>
        public void UpdateAudioOptions()
        {
            SaveGameOptions();
            ChangeAudioSetting();
        }

        private void ParseResolution(string resolutionInput)
        {
            // Expects "WIDTHxHEIGHT", so "1920x1080" sets 1920 and 1080. Input without 'x' makes
            // memberss[1] throw, and non-numeric parts make int.Parse throw. In both cases the
            // Resolution setter has already stored the string.
            string[] memberss = resolutionInput.Split('x');

            int vWidth = int.Parse(memberss[0]);
            int vHeight = int.Parse(memberss[1]);

            screenWidth.SetValue(vWidth);
            screenHeight.SetValue(vHeight);
        }

        private void SetResolutionStr(int width, int height)
        {
            resolution = width + "x" + height;
        }

        private bool ParseFullscreen()
        {
           if (fullscreen.GetValue().Equals("on"))
           {
               return true;
           }

            return false;
        }

        /// <summary>
        /// The literal "platform", which is the default, means follow the operating system
        /// language. Any other stored code is returned unchanged.
        /// </summary>
        private string GetLanguageFromPlatformOrOptions()
        {
            if (language.GetValue().Equals("platform"))
            {
                return GetLanguageFromPlatform(); 
            }

            return language.GetValue();
        }

        public enum LanguageE
        {
            en,
            ru,
            de,
            ro
        }

        /// <summary>
        /// Maps the system language name to a short code, so SystemLanguage.German gives "de". Any
        /// language not listed falls back to "en".
        /// </summary>
        private string GetLanguageFromPlatform()
        {
            string vPlatformLanguage = Application.systemLanguage.ToString();
            if (vPlatformLanguage.Equals("English"))
            {
                return "en";
            }
            else if (vPlatformLanguage.Equals("Russian"))
            {
                return "ru";
            }
            else if (vPlatformLanguage.Equals("German"))
            {
                return "de";
            }
            else if (vPlatformLanguage.Equals("Romanian"))
            {
                return "ro";
            }
            else if (vPlatformLanguage.Equals("Spanish"))
            {
                return "es";
            }
            else if (vPlatformLanguage.Equals("French"))
            {
                return "fr";
            }
            else if (vPlatformLanguage.Equals("Ukrainian"))
            {
                return "ua";
            }
            else if (vPlatformLanguage.Equals("Japanese"))
            {
                return "jp";
            }

            return "en";
        }

        /// <summary>
        /// Syncs in one direction only. If the window is fullscreen while the option says "off",
        /// the option is switched on and saved; an option of "on" with a windowed screen is left
        /// unchanged.
        /// </summary>
        public void CheckFullscreen()
        {
            if (Screen.fullScreen && (!ParseFullscreen()))
            {
                Fullscreen = "on";
                UpdateGameOptions();
            }
        }

        /// <summary>
        /// Keeps the given size if it matches an entry in Screen.resolutions. Otherwise it switches
        /// to the first listed resolution in windowed mode, applies and saves it, and sets
        /// isResolutionForsed so the check is skipped from then on.
        /// </summary>
        private void CheckValidResolution(int width, int height)
        {
            if (isResolutionForsed)
            {
                return;
            }

            Resolution[] resolutions = Screen.resolutions;
            foreach (Resolution currRes in resolutions)
            {
                if (currRes.width == width && currRes.height == height)
                {
                    return;
                }
            }

            // By default use first because it works on all platforms
            screenWidth.SetValue(resolutions[0].width);
            screenHeight.SetValue(resolutions[0].height);
            fullscreen.SetValue(false);
            ChangeScreenResolution(); // Init default resolution
            SaveGameOptions();
            isResolutionForsed = true;
        }

        private void ChangeScreenResolution()
        {
            // Uses the cached wrapper values, so callers must set them before calling this.
            Screen.SetResolution(screenWidth.GetValue(), screenHeight.GetValue(), fullscreen.IsEnabled());
        }

        private void ChangeAudioSetting()
        {
            AudioController.Instance.ChangeAudioVolume();
        }


    }
}
