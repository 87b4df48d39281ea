/*
 * Maps each AUDIOLABEL to a bank and cue name and forwards play and stop requests for that label
 * to one shared AudioManager. Initialize must run first with a non-null manager: it stores the
 * manager and rebuilds the lookup dictionary from the static registration table. Any exception
 * inside Initialize, including a duplicate label, is not rethrown but written to a log file. The
 * play methods pass both bank and cue name to the manager, while Stop and IsPlaying pass only the
 * cue name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Hound.Audio;

namespace AlmeRia.Utility
{
    static class AudioUtil
    {
        /// <summary>
        /// Set only by Initialize; every play and stop method dereferences it, so calling one
        /// before a successful Initialize throws NullReferenceException.
        /// </summary>
        static AudioManager m_AudioManager = null;
        /// <summary>
        /// Label-to-cue lookup built from m_InitList. It is created once and cleared on each later
        /// Initialize, so a second Initialize rebuilds it instead of adding entries twice.
        /// </summary>
        static Dictionary<AUDIOLABEL, AudioData> m_NameDictionaly = null;
        /// <summary>
        /// Registration table: each label may appear at most once. SE_CURSOR and SE_PLAYER_ASHIOTO
        /// share one cue name in different banks, so Stop and IsPlaying, which pass only the name,
        /// send identical arguments for both.
        /// </summary>
        static AudioInit[] m_InitList = new AudioInit[]
        {
            //TITLE
            new AudioInit(AUDIOLABEL.BGM_TITLE          , new AudioData("TITLE", "02_12GameMarchNoid1")),
            new AudioInit(AUDIOLABEL.BGM_RESULT         , new AudioData("TITLE", "03_10GameMarchNoid3")),
            new AudioInit(AUDIOLABEL.SE_BUTTON_A        , new AudioData("TITLE", "03_13SE_Abutton1")),
            new AudioInit(AUDIOLABEL.SE_BUTTON_B        , new AudioData("TITLE", "03_13SE_Bbutton1")),
            new AudioInit(AUDIOLABEL.SE_CURSOR          , new AudioData("TITLE", "03_13SE_Ashioto3")),

            //GAME SE
            new AudioInit(AUDIOLABEL.BGM_STAGE          , new AudioData("GAME"  , "02_13GameMarchNoid2")),

            //PLAYER SE
            new AudioInit(AUDIOLABEL.SE_PLAYER_ASHIOTO  , new AudioData("GAME"  , "03_13SE_Ashioto3")),
            new AudioInit(AUDIOLABEL.SE_PLAYER_DAMAGE   , new AudioData("GAME"  , "03_15SE_Katan2")),

            //TRAP SE
            new AudioInit(AUDIOLABEL.SE_TRAP_SET        , new AudioData("GAME"  , "03_15SE_Pata")),
            new AudioInit(AUDIOLABEL.SE_TRAP_BOOT       , new AudioData("GAME"  , "03_15SE_Trap1")),
            new AudioInit(AUDIOLABEL.SE_TRAP_EFFECT     , new AudioData("GAME"  , "03_15SE_Pause6")),
            new AudioInit(AUDIOLABEL.SE_TRAP_SUCCESS    , new AudioData("GAME"  , "03_13SE_Kira_n2")),
            new AudioInit(AUDIOLABEL.SE_TRAP_FAILED     , new AudioData("GAME"  , "03_15SE_Suka")),

            //ENEMY SE
            new AudioInit(AUDIOLABEL.SE_MISUMI_KOE_M    , new AudioData("GAME"  , "03_13SE_Koe1")),
            new AudioInit(AUDIOLABEL.SE_MISUMI_KOE_L    , new AudioData("GAME"  , "03_13SE_Koe2")),
            new AudioInit(AUDIOLABEL.SE_SUFIA_KOE_M     , new AudioData("GAME"  , "03_13SE_Nakigoe7")),
            new AudioInit(AUDIOLABEL.SE_SUFIA_KOE_L     , new AudioData("GAME"  , "03_13SE_Nakigoe9")),
            new AudioInit(AUDIOLABEL.SE_TETORA_KOE_M    , new AudioData("GAME"  , "03_13SE_Nakigoe11")),
            new AudioInit(AUDIOLABEL.SE_TETORA_KOE_L    , new AudioData("GAME"  , "03_13SE_Nakigoe12")),

            //RESULT SE
            new AudioInit(AUDIOLABEL.SE_CLEAR           , new AudioData("GAME"  , "03_11GameJingleClear1")),
            new AudioInit(AUDIOLABEL.SE_GAMEOVER        , new AudioData("GAME"  , "03_11GameJingleOver1")),

            //ETC SE
            new AudioInit(AUDIOLABEL.SE_PAUSE           , new AudioData("GAME"  , "03_15SE_Pause4")),
            new AudioInit(AUDIOLABEL.SE_ALARM           , new AudioData("GAME"  , "push40")),
        };

        class AudioInit
        {
            public AUDIOLABEL label;
            public AudioData data;

            public AudioInit(AUDIOLABEL label, AudioData data)
            {
                this.label = label;
                this.data=data;
            }
        }

        /// <summary>
        /// A value type, so each dictionary lookup returns a copy and editing it does not change
        /// the stored entry.
        /// </summary>
        struct AudioData
        {
            public string Bank;
            public string Name;

            public AudioData(string bank, string name)
            {
                Bank = bank;
                Name = name;
            }
        }
        public static void Initialize(AudioManager audio)
        {
            try
            {
                // Thrown into the catch below, so a null manager is only logged and m_AudioManager
                // keeps whatever value it had before.
                if (audio == null)
                    throw new Exception("auiomanager is null");

                m_AudioManager = audio;

                //辞書初期化
                if (m_NameDictionaly == null)
                {
                    // Capacity matches the table length, since every entry is added once.
                    m_NameDictionaly = new Dictionary<AUDIOLABEL, AudioData>(m_InitList.Length);
                }
                // Clearing first lets Initialize run again without Add failing on labels that are
                // already present.
                m_NameDictionaly.Clear();
                for (int i = 0; i < m_InitList.Length; i++)
                {
                    //代入前にキーラベルダブりがあるかチェック
                    if (m_NameDictionaly.ContainsKey(m_InitList[i].label))
                    {
                        // Throwing here stops the loop, so labels before the duplicate stay
                        // registered and the rest are missing.
                        throw new Exception("namedictionary containskey : " + m_InitList[i].label);
                    }
                    m_NameDictionaly.Add(m_InitList[i].label, m_InitList[i].data);
                }
            }
            catch (Exception ex)
            {
                // Overwrites the log in the working directory on each failure; the exception is
                // swallowed, so the caller is not told that initialization failed.
                StreamWriter sw = new StreamWriter("InitDictionaly_log.txt", false, System.Text.Encoding.Default);
                sw.WriteLine(ex);
                sw.Close();
            }
        }




        /// <summary>
        /// Uses the manager's PlaySE. A label missing from the dictionary throws
        /// KeyNotFoundException from the indexer.
        /// </summary>
        public static void PlayAudio(AUDIOLABEL label)
        {
            m_AudioManager.PlaySE(m_NameDictionaly[label].Bank, m_NameDictionaly[label].Name);
        }

        /// <summary>
        /// Calls Play without checking state, unlike PlaySmart.
        /// </summary>
        public static void PlayRestart(AUDIOLABEL label)
        {
            m_AudioManager.Play(m_NameDictionaly[label].Bank, m_NameDictionaly[label].Name);
        }

        /// <summary>
        /// Calls Play only when the manager does not report this label's cue name as playing.
        /// </summary>
        public static void PlaySmart(AUDIOLABEL label)
        {
            if (!IsPlaying(label))
            {
                m_AudioManager.Play(m_NameDictionaly[label].Bank, m_NameDictionaly[label].Name);
            }
        }

        /// <summary>
        /// Passes only the cue name, not the bank.
        /// </summary>
        public static void Stop(AUDIOLABEL label)
        {
            m_AudioManager.Stop(m_NameDictionaly[label].Name);
        }

        public static void StopAll()
        {
            m_AudioManager.AllStop();
        }


        static bool IsPlaying(AUDIOLABEL label)
        {
            return m_AudioManager.IsPlaying(m_NameDictionaly[label].Name);
        }


        /// <summary>
        /// With Conditional("DEBUG"), calls to this method are removed from builds that do not
        /// define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        static void CheckLabel(AUDIOLABEL label)
        {
            if (!m_NameDictionaly.ContainsKey(label))
            {
                throw new Exception("登録されていないサウンドラベル");
            }
        }
    }
}
