/*
 * Wraps an XACT audio engine as a game component. The constructor creates the engine from a .xgs
 * path, and the Add methods load banks from that path's folder, so banks must be added before Play
 * or PlaySE name them. Play keeps one cue per cue name in a dictionary, which Stop, AllStop and
 * IsPlaying use under a lock. PlaySE plays a cue without keeping it. Update pumps the engine each
 * frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Hound.Audio
{
    /// <summary>
    /// XACT のオーディオエンジン、ウェーブバンク、サウンドバンクを管理し、キューを再生します。
    /// 
    /// バンクは .xgs と同じフォルダにあるファイルを名前だけで指定します。
    /// ("BGM" なら BGM.xwb、"TITLE" なら TITLE.xsb)
    /// </summary>
    public class AudioManager : GameComponent
    {
        /// <summary>オーディオエンジン</summary>
        private AudioEngine engine;
        /// <summary>バンクファイルのあるフォルダ</summary>
        private string directory;
        /// <summary>読み込んだウェーブバンク</summary>
        private List<WaveBank> wavebanks = new List<WaveBank>();
        /// <summary>読み込んだサウンドバンク (名前で引きます)</summary>
        private Dictionary<string, SoundBank> soundbanks = new Dictionary<string, SoundBank>();
        /// <summary>Play で再生したキュー (キュー名で引きます)</summary>
        private Dictionary<string, Cue> cues = new Dictionary<string, Cue>();


        /// <summary>AudioManager クラスのインスタンスを初期化し、オーディオエンジンを作成します</summary>
        /// <param name="game">ゲーム</param>
        /// <param name="xgsPath">XACT プロジェクトの .xgs ファイルのパス</param>
        public AudioManager(Game game, string xgsPath)
            : base(game)
        {
            engine = new AudioEngine(xgsPath);
            // Bank names are resolved in this folder, e.g. "Audio/Game.xgs" with name "BGM" gives
            // "Audio/BGM.xwb".
            directory = Path.GetDirectoryName(xgsPath);
        }


        /// <summary>.xgs と同じフォルダのウェーブバンク (名前.xwb) を読み込みます</summary>
        public void AddWaveBank(string name)
        {
            // Wave banks are only collected in this list; no method here looks them up.
            wavebanks.Add(new WaveBank(engine, Path.Combine(directory, name + ".xwb")));
        }
        /// <summary>.xgs と同じフォルダのサウンドバンク (名前.xsb) を読み込みます</summary>
        public void AddSoundBank(string name)
        {
            // Dictionary.Add throws ArgumentException if the same bank name is added twice.
            soundbanks.Add(name, new SoundBank(engine, Path.Combine(directory, name + ".xsb")));
        }

        /// <summary>キューを最初から再生します。同じ名前のキューが再生中なら止めてから再生します</summary>
        public void Play(string bank, string cue)
        {
            lock (cues)
            {
                Cue old;
                // A cue already stored under this name is stopped and disposed first, so at most
                // one cue per name is tracked.
                if (cues.TryGetValue(cue, out old))
                {
                    old.Stop(AudioStopOptions.Immediate);
                    old.Dispose();
                    cues.Remove(cue);
                }
                // The indexer throws KeyNotFoundException if the bank was never added with
                // AddSoundBank.
                Cue newcue = soundbanks[bank].GetCue(cue);
                newcue.Play();
                cues.Add(cue, newcue);
            }
        }
        /// <summary>効果音を鳴らしたままにします (止めることはできません)</summary>
        public void PlaySE(string bank, string cue)
        {
            // The cue is not stored in cues, so Stop, AllStop and IsPlaying cannot see it.
            soundbanks[bank].PlayCue(cue);
        }
        /// <summary>Play で再生したキューを止めます</summary>
        public void Stop(string cue)
        {
            lock (cues)
            {
                Cue playing;
                if (cues.TryGetValue(cue, out playing))
                {
                    playing.Stop(AudioStopOptions.Immediate);
                    playing.Dispose();
                    cues.Remove(cue);
                }
            }
        }
        /// <summary>Play で再生した全てのキューを止めます</summary>
        public void AllStop()
        {
            lock (cues)
            {
                foreach (Cue playing in cues.Values)
                {
                    playing.Stop(AudioStopOptions.Immediate);
                    playing.Dispose();
                }
                // Clearing after the loop, rather than removing inside it, avoids changing the
                // dictionary while its Values are being enumerated.
                cues.Clear();
            }
        }
        /// <summary>Play で再生したキューが再生中かどうかを取得します</summary>
        public bool IsPlaying(string cue)
        {
            lock (cues)
            {
                Cue playing;
                // Names that were never played or were stopped give false, and a cue that ended by
                // itself stays stored but reports IsPlaying false.
                return cues.TryGetValue(cue, out playing) && playing.IsPlaying;
            }
        }

        /// <summary>オーディオエンジンを更新します</summary>
        public override void Update(GameTime gameTime)
        {
            // Must run every frame so the engine can process cue playback and state changes.
            engine.Update();
            base.Update(gameTime);
        }
    }
}
