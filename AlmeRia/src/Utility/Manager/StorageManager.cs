/*
 * Holds the in-memory save data and reads and writes it as XML in a storage container on a device
 * the player picks. It registers itself as a game service when constructed. CheckStorage drives
 * device selection through the Guide: it opens the selector, GetStorage stores the chosen device
 * or raises an alert flag, and a later CheckStorage shows a message box whose callback may turn
 * saving off. LoadData and SaveScore read the StorageDevice property, which runs CheckStorage on
 * each access, and touch files only when a device is present.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace AlmeRia.Utility.Manager
{
    public class StorageManager : GameComponent
    {
        /// <summary>
        /// Container title passed to OpenContainer; the file name below is combined with the
        /// container path.
        /// </summary>
        private readonly string savefiletitle = "MyGameProject";
        private readonly string savefilename = "MyGameSave.sav";

        /// <summary>
        /// True from the moment the selector opens until a device is accepted or the alert is
        /// answered; while true, CheckStorage does not open another selector.
        /// </summary>
        private bool storagePending = false;
        /// <summary>
        /// Set by GetStorage when no connected device came back; makes CheckStorage show the alert
        /// box.
        /// </summary>
        private bool storagealert = false;

        /// <summary>
        /// When false, CheckStorage returns true at once without checking the player, device or
        /// alert.
        /// </summary>
        public bool IsSave { get; set; }

        AlmeRia.Save.SaveData savedata;
        StorageDevice storage;
        /// <summary>
        /// The getter has side effects: it may open the selector or the alert. It returns null
        /// while no device has been chosen.
        /// </summary>
        public StorageDevice StorageDevice { get { CheckStorage(); return storage; } }
        public AlmeRia.Save.SaveData SaveData { get { return GetSaveData(); } }

        public StorageManager(Game game)
            : base(game)
        {
            // Registered under its own type; a second instance on the same game makes AddService
            // throw.
            game.Services.AddService(typeof(StorageManager), this);
        }
        public override void Initialize()
        {
            IsSave = true;
            savedata = InitSaveData();
            base.Initialize();
        }
        /// <summary>
        /// Re-enables saving and replaces the in-memory data with defaults; nothing is written to
        /// storage.
        /// </summary>
        public void Reset()
        {
            IsSave = true;
            savedata = InitSaveData();
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
        /// <summary>
        /// Every rank entry gets score 0, MaxSS 0 and name "---", and stages 0 to 2 are opened;
        /// other OpenStage entries keep what SaveData gives them.
        /// </summary>
        AlmeRia.Save.SaveData InitSaveData()
        {
            AlmeRia.Save.SaveData data = new AlmeRia.Save.SaveData();
            for (int i = 0; i < data.RankData.Length; i++)
            {
                data.RankData[i] = new Save.ScoreData();
                data.RankData[i].Score = 0;
                data.RankData[i].MaxSS = 0;
                data.RankData[i].GamerName = "---";
            }
            data.OpenStage[0] = true;
            data.OpenStage[1] = true;
            data.OpenStage[2] = true;

            return data;
        }
        public AlmeRia.Save.SaveData GetSaveData()
        {
            return savedata;
        }
        public AlmeRia.Save.SaveData LoadData()
        {
            // Starting from defaults means a missing device, a missing file or an unreadable file
            // all yield default data.
            AlmeRia.Save.SaveData data = InitSaveData();

            // If no device has been chosen yet, this access starts the selector and sees null, so
            // this call returns defaults.
            if (StorageDevice != null)
            {
                using (StorageContainer container =
                StorageDevice.OpenContainer(savefiletitle))
                {
                    string filename = Path.Combine(container.Path, savefilename);
                    if (File.Exists(filename))
                    {
                        // Any exception from opening or parsing is swallowed and the defaults are
                        // kept.
                        try
                        {
                            using FileStream sr = File.Open(filename, FileMode.Open, FileAccess.Read);
                            XmlSerializer serializer = new XmlSerializer(typeof(AlmeRia.Save.SaveData));
                            System.Xml.XmlReader r = System.Xml.XmlReader.Create(sr);
                            // If the root element does not match SaveData, data stays at defaults.
                            if (serializer.CanDeserialize(r))
                            {
                                data = serializer.Deserialize(r) as AlmeRia.Save.SaveData;
                            }
                            r.Close();
                            sr.Close();
                        }
                        catch
                        {
                        }
                    }
                    container.Dispose();
                }
            }
            // The in-memory copy is replaced even when defaults were used.
            savedata = data;
            return data;
        }
        /// <summary>
        /// Does nothing when no device is available, and the caller gets no signal. The in-memory
        /// savedata is not updated.
        /// </summary>
        public void SaveScore(AlmeRia.Save.SaveData data)
        {
            if (StorageDevice != null)
            {
                using (StorageContainer container =StorageDevice.OpenContainer(savefiletitle))
                {
                    string filename = Path.Combine(container.Path, savefilename);
                    if (File.Exists(filename))
                    {
                        File.Delete(filename);
                    }
                    using FileStream sr = File.Open(filename, FileMode.Create, FileAccess.Write);
                    XmlSerializer serializer = new XmlSerializer(typeof(AlmeRia.Save.SaveData));
                    // Writes the data passed in, not the savedata field.
                    serializer.Serialize(sr, data);
                    sr.Close();
                    container.Dispose();
                }
            }
        }
        public bool CheckStorage()
        {
            // While the Guide is visible or saving is off, the method returns true without
            // checking, so true does not mean a device is set.
            if (!Guide.IsVisible && IsSave)
            {
                PlayerManager MyPlayerManager = Game.Services.GetService(typeof(PlayerManager)) as PlayerManager;
                if (MyPlayerManager == null)
                {
                    throw new System.InvalidOperationException("PlayerManagerが見つかりません");
                }
                // No signed-in player in slot 0 means no selector can be shown yet.
                if (MyPlayerManager.PlayerInfo[0] == null)
                {
                    return false;
                }
                if (!storagePending)
                {
                    // Runs only with no device or a disconnected one; a connected device goes
                    // straight to the alert check.
                    if (storage == null || !storage.IsConnected)
                    {
                        try
                        {
                            storagePending = true;
                            storage = null;
                            // The pending flag is set before the call; if the call throws, the
                            // catch clears it so the next call retries.
                            Guide.BeginShowStorageDeviceSelector(MyPlayerManager.PlayerInfo[0].Index, GetStorage, null);
                        }
                        catch
                        {
                            storagePending = false;
                            storage = null;
                        }
                        // This path always returns false, because the device arrives later through
                        // GetStorage.
                        return false;
                    }
                }
                // storagePending stays true after a failed pick, so this alert is reached instead
                // of the selector opening again.
                if(storagealert)
                {
                    // The answer comes back in CallbackAlertMessageBox, which clears both flags.
                    MessageBox.StorageCheck(MyPlayerManager.PlayerInfo[0].Index, CallbackAlertMessageBox);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// A connected device is stored and pending is cleared; otherwise storage stays null and
        /// only the alert flag is raised.
        /// </summary>
        void GetStorage(IAsyncResult result)
        {
            StorageDevice getstorage = Guide.EndShowStorageDeviceSelector(result);
            if (getstorage != null && getstorage.IsConnected)
            {
                storage = getstorage;
                storagePending = false;
            }
            else
            {
                storagealert = true;
            }
        }
        void CallbackAlertMessageBox(IAsyncResult result)
        {
            int? retval = Guide.EndShowMessageBox(result);
            // Button 0 turns saving off. Any other button, or a dismissed box with no value, keeps
            // saving on, and clearing both flags lets the next CheckStorage open the selector
            // again.
            if (retval.HasValue && retval.Value == 0)
            {
                IsSave = false;
            }
            storagePending = false;
            storagealert = false;
        }
    }
}
