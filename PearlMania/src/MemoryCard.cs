/*
 * Queues player save and load jobs as threads and runs them one at a time from the game's update
 * loop, and it reads and writes the player's progress as a flat XML file in a storage container.
 * Each job is a CustomThread carrying the player, its save data and the container and file names.
 * Update starts the first queued job only when none is running, and drops that job once its
 * completed flag is set. The static storageDevice is picked through the Guide selector by
 * LoadPlayerData when it is unset, and the title-and-file SavePlayerData overload writes nothing
 * until a device is set. The static NoSave flag, timer and alpha link the load path to
 * DrawNoSaveScreen, which fades a warning in and out after a load could not use storage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;
using Microsoft.Xna.Framework.Storage;
using System.Xml;
using System.Security;
using System.Threading;
using SplashEngine;

namespace PearlMania
{
    /// <summary>
    /// Game component whose Update drives the job queue; the file routines are static and need no
    /// instance.
    /// </summary>
    public class MemoryCard : GameComponent
    {
        /// <summary>
        /// Jobs waiting to run, in the order they were queued; a job stays listed while it runs and
        /// is removed once it completes.
        /// </summary>
        List<CustomThread> threads = new List<CustomThread>();
        /// <summary>
        /// The job now running, or null; at most one job runs at a time because Update starts
        /// another only while this is null.
        /// </summary>
        CustomThread currentThread;
        /// <summary>
        /// Shared by loads and saves; set by LoadPlayerData through the device selector and left
        /// null if the player cancels it.
        /// </summary>
        public static StorageDevice storageDevice;
        public MemoryCard(Game game):base(game)
        {

        }
        /// <summary>
        /// Queues a save of the player's saveData; the thread is only created here and is started
        /// later by Update, so this call returns at once.
        /// </summary>
        public void StartSavePlayerDataThread(Player Player, string GameTitle, string GameFile)
        {
            CustomThread saveDataThread = new CustomThread();
            saveDataThread.player = Player;
            saveDataThread.playerStats = saveDataThread.player.saveData;
            saveDataThread.gameTitle = GameTitle;
            saveDataThread.gameFile = GameFile;
            saveDataThread.threadIsAlive = true;
            ThreadStart threadStart = new ThreadStart(saveDataThread.PlayerSaveDataThread);
            threads.Add(saveDataThread);
            // The thread is attached after the job is listed; Update passes over entries whose
            // thread is still null.
            threads[threads.Count - 1].thread = new Thread(threadStart);
        }
        /// <summary>
        /// Queues a load job built like a save job, with the load routine as its entry; it shares
        /// the save queue, so a load queued after a save runs after it.
        /// </summary>
        public void StartLoadPlayerDataThread(Player Player, string GameTitle, string GameFile)
        {
            CustomThread loadDataThread = new CustomThread();
            loadDataThread.player = Player;
            loadDataThread.playerStats = Player.saveData;
            loadDataThread.gameTitle = GameTitle;
            loadDataThread.gameFile = GameFile;
            loadDataThread.threadIsAlive = true;
            ThreadStart threadStart = new ThreadStart(loadDataThread.PlayerLoadDataThread);
            threads.Add(loadDataThread);
            threads[threads.Count - 1].thread = new Thread(threadStart);
        }
        public override void Update(GameTime gameTime)
        {
            for (int i = 0; i < threads.Count; i++)
            {
                // Scans in queue order and starts the first job that has a thread, but only when
                // none is running; with three queued jobs, the second starts on the Update after
                // the first is removed.
                if (currentThread == null && threads[i].thread != null)
                {
                    currentThread = threads[i];
                    currentThread.thread.Start();
                    break;
                }
            }
            // Completion is seen only through the completed flag the job sets; thread and
            // completed are cleared before the job leaves the list.
            if (currentThread != null && currentThread.completed)
            {
                currentThread.threadIsAlive = false;
                currentThread.thread = null;
                currentThread.completed = false;
                threads.Remove(currentThread);
                currentThread = null;
            }



 	        base.Update(gameTime);
        }
        #region "Save and laod"


        /// <summary>
        /// Makes sure the file exists, creating it empty without touching one that already exists;
        /// callers pass a name already joined with container.Path.
        /// </summary>
        static void DoCreate(StorageContainer container, string FileName)
        {
            string filename = Path.Combine(container.Path, FileName);
            if (File.Exists(filename)) return;
            else
            {
                // Create the file.
                FileStream stream = File.Create(filename);
                stream.Close();
            }
        }


        /// <summary>
        /// Spins until the Guide is closed before asking for a device, then waits in
        /// EndShowStorageDeviceSelector until the player chooses.
        /// </summary>
        public void Save(List<object> objects, string gameTitle, string gameFile)
        {
            while (Guide.IsVisible) ;
            IAsyncResult result = Guide.BeginShowStorageDeviceSelector(null, null);
            // The chosen device goes into a local that hides the static field, so it is not kept
            // for SavePlayerData.
            StorageDevice storageDevice = Guide.EndShowStorageDeviceSelector(result);
            StorageContainer container = storageDevice.OpenContainer(gameTitle);
            string filename = Path.Combine(container.Path, gameFile);
            DoCreate(container, filename);
            XmlTextWriter textWriter = new XmlTextWriter(filename, Encoding.ASCII);
            // The XML is built as a string and written raw, with carriage returns between
            // elements, so the writer adds no formatting of its own.
            string data = "<?xml version=\"1.0\"?> \r" + "<ExternalGameData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" + "\r\r";
            data += "</ExternalGameData>";
            textWriter.WriteRaw(data);
            textWriter.Close();
            container.Dispose();
        }
        /// <summary>
        /// Set when a load could not use storage and read by DrawNoSaveScreen to show the warning;
        /// only LoadPlayerData sets it back to false.
        /// </summary>
        internal static bool NoSave = false;
        /// <summary>
        /// Seconds since the warning was turned on, advanced by DrawNoSaveScreen and reset by
        /// LoadPlayerData.
        /// </summary>
        static float noSaveTimer = 0;
        /// <summary>
        /// Length in seconds of the fade-in phase; LoadPlayerData sets it back to 2.
        /// </summary>
        static float noSaveTime=2;
        /// <summary>
        /// Writes the player's data to the shared device; if no device has been chosen yet, it
        /// returns without writing.
        /// </summary>
        public static void SavePlayerData(string gameTitle, string gameFile, CustomThread thread)
        {
            if (storageDevice == null)
                return;
            StorageContainer container = storageDevice.OpenContainer(gameTitle);
            string filename = Path.Combine(container.Path, gameFile);
            DoCreate(container, filename);
            // The writer opens the file anew, so this save replaces any earlier content.
            XmlTextWriter textWriter = new XmlTextWriter(filename, Encoding.ASCII);
            string data = "<?xml version=\"1.0\"?> \r" + "<PlayerSaveData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" + "\r\r";
            PlayerInfoToBeSaved(ref data, thread);
            data += "</PlayerSaveData>";
            textWriter.WriteRaw(data);
            textWriter.Close();
            container.Dispose();
        }

        /// <summary>
        /// Appends one element per unlock flag, written as 1 or 0, then three elements for every
        /// stage and level in StageData; LoadPlayerData matches elements by name, so their order
        /// does not matter to it.
        /// </summary>
        private static void PlayerInfoToBeSaved(ref string data, CustomThread thread)
        {
            if (thread.playerStats.fiveBouncesInGoalUnlocked)
                data += "<fiveBouncesInGoalUnlocked>" + 1 + "</fiveBouncesInGoalUnlocked> \r";
            else
                data += "<fiveBouncesInGoalUnlocked>" + 0 + "</fiveBouncesInGoalUnlocked> \r";

            if (thread.playerStats.ConseptUnlocked)
                data += "<ConseptUnlocked>" + 1 + "</ConseptUnlocked> \r";
            else
                data += "<ConseptUnlocked>" + 0 + "</ConseptUnlocked> \r";

            if (thread.playerStats.GameComplete)
                data += "<GameComplete>" + 1 + "</GameComplete> \r";
            else
                data += "<GameComplete>" + 0 + "</GameComplete> \r";

            if (thread.playerStats.tenBouncesInGoalUnlocked)
                data += "<tenBouncesInGoalUnlocked>" + 1 + "</tenBouncesInGoalUnlocked> \r";
            else
                data += "<tenBouncesInGoalUnlocked>" + 0 + "</tenBouncesInGoalUnlocked> \r";

            if (thread.playerStats.hundredBouncesUnlocked)
                data += "<hundredBouncesUnlocked>" + 1 + "</hundredBouncesUnlocked> \r";
            else
                data += "<hundredBouncesUnlocked>" + 0 + "</hundredBouncesUnlocked> \r";

            if (thread.playerStats.inOffPerlUnlocked)
                data += "<inOffPerlUnlocked>" + 1 + "</inOffPerlUnlocked> \r";
            else
                data += "<inOffPerlUnlocked>" + 0 + "</inOffPerlUnlocked> \r";

            if (thread.playerStats.mexicanUnlocked)
                data += "<mexicanUnlocked>" + 1 + "</mexicanUnlocked> \r";
            else
                data += "<mexicanUnlocked>" + 0 + "</mexicanUnlocked> \r";

            for (int i = 0; i < thread.playerStats.StageData.GetLength(0); i++)
            {
                for (int j = 0; j < thread.playerStats.StageData.GetLength(1); j++)
                {
                    // Tag names are 1-based: StageData[1, 2] is written as S2_L3Score, S2_L3Name
                    // and S2_L3Unlocked.
                    data += "<S" + (i + 1) + "_L" + (j + 1) + "Score>" + thread.playerStats.StageData[i, j].Score + "</S" + (i + 1) + "_L" + (j + 1) + "Score> \r";
                    // SecurityElement.Escape turns markup characters in the name into entities, so
                    // a name such as A<B keeps the file well formed; a null name escapes to null
                    // and concatenates as an empty element.
                    data += "<S" + (i + 1) + "_L" + (j + 1) + "Name>" + SecurityElement.Escape(thread.playerStats.StageData[i, j].playerName) + "</S" + (i + 1) + "_L" + (j + 1) + "Name> \r";
                    if (thread.playerStats.StageData[i, j].Unlocked)
                        data += "<S" + (i + 1) + "_L" + (j + 1) + "Unlocked>" + 1 + "</S" + (i + 1) + "_L" + (j + 1) + "Unlocked> \r";
                    else
                        data += "<S" + (i + 1) + "_L" + (j + 1) + "Unlocked>" + 0 + "</S" + (i + 1) + "_L" + (j + 1) + "Unlocked> \r";

                    // Elements are separated by carriage returns; LoadPlayerData depends on a node
                    // sitting between elements, as explained at its read loop.
                    data += "\r";
                }
            }
        }
        /// <summary>
        /// Writes the same content into a container the caller has already opened and leaves it
        /// open; LoadPlayerData uses it to create a missing file and then disposes the container
        /// itself.
        /// </summary>
        public static void SavePlayerData(StorageContainer Container, string gameTitle, string gameFile,CustomThread thread)
        {
            string filename = Path.Combine(Container.Path, gameFile);
            DoCreate(Container, filename);
            XmlTextWriter textWriter = new XmlTextWriter(filename, Encoding.ASCII);
            string data = "<?xml version=\"1.0\"?> \r" + "<PlayerSaveData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" + "\r\r";
            PlayerInfoToBeSaved(ref data,thread);
            data += "</PlayerSaveData>";
            textWriter.WriteRaw(data);
            textWriter.Close();

        }
        /// <summary>
        /// Reads the save file into thread.playerStats, first picking a device if none is set, and
        /// writes the file from the current stats if it does not exist yet.
        /// </summary>
        public static void LoadPlayerData(ref PlayerSaveData playerStats, string gameTitle, string gameFile, CustomThread thread)
        {
            while (Guide.IsVisible) ;
            // Clears the warning state so that a failure during this load starts a fresh
            // two-second fade.
            MemoryCard.NoSave = false;
            noSaveTimer = 0;
            noSaveTime = 2;
            noSaveAlpha = 0;
            if (storageDevice == null)
            {
                // EndShowStorageDeviceSelector waits for the player's choice and returns null if
                // they cancel.
                IAsyncResult result = Guide.BeginShowStorageDeviceSelector(null, null);
                storageDevice = Guide.EndShowStorageDeviceSelector(result);
            }
            // No device (the selector was cancelled) or a disconnected one turns on the no-save
            // warning and skips loading; the stats keep their current values.
            if (storageDevice == null || !storageDevice.IsConnected)
            {
                MemoryCard.NoSave = true;
                return;
            }
            StorageContainer container = null;
            XmlTextReader textReader = null;
            try
            {
                container = storageDevice.OpenContainer(gameTitle);
            
            string filename = Path.Combine(container.Path, gameFile);
            // A missing file is written from the current stats, so a first run saves the defaults
            // and reads nothing back.
            if (!File.Exists(filename))
            {
                SavePlayerData(container, gameTitle, gameFile,thread);
                container.Dispose();
                return;
            }
            textReader = new XmlTextReader(filename);
            // With no resolver, the reader fetches no external resources the file refers to.
            textReader.XmlResolver = null;

           
            // Each ReadElementContentAs call leaves the reader on the node after the end tag, and
            // the next Read moves past that node; because carriage returns are written between
            // elements, that node is whitespace and no element is skipped.
            while (textReader.Read())
            {


                if (textReader.NodeType == XmlNodeType.Element && textReader.Name == "fiveBouncesInGoalUnlocked")
                {
                    // Any value other than 1, such as 0 or 2, becomes false; a value that is not
                    // an integer throws and ends the load in the catch below.
                    int fiveBouncesInGoalUnlocked = textReader.ReadElementContentAsInt();
                    if (fiveBouncesInGoalUnlocked == 1)
                        thread.playerStats.fiveBouncesInGoalUnlocked = true;
                    else
                        thread.playerStats.fiveBouncesInGoalUnlocked = false;

                }

                if (textReader.NodeType == XmlNodeType.Element && textReader.Name == "tenBouncesInGoalUnlocked")
                {
                    int tenBouncesInGoalUnlocked = textReader.ReadElementContentAsInt();
                    if (tenBouncesInGoalUnlocked == 1)
                        thread.playerStats.tenBouncesInGoalUnlocked = true;
                    else
                        thread.playerStats.tenBouncesInGoalUnlocked = false;
                }


                if (textReader.NodeType == XmlNodeType.Element && textReader.Name == "GameComplete")
                {
                    int GameComplete = textReader.ReadElementContentAsInt();
                    if (GameComplete == 1)
                        thread.playerStats.GameComplete = true;
                    else
                        thread.playerStats.GameComplete = false;

                }

                if (textReader.NodeType == XmlNodeType.Element && textReader.Name == "ConseptUnlocked")
                {
                    int ConseptUnlocked = textReader.ReadElementContentAsInt();
                    if (ConseptUnlocked == 1)
                        thread.playerStats.ConseptUnlocked = true;
                    else
                        thread.playerStats.ConseptUnlocked = false;
                }

                if (textReader.NodeType == XmlNodeType.Element && textReader.Name == "hundredBouncesUnlocked")
                {
                    int hundredBouncesUnlocked = textReader.ReadElementContentAsInt();
                    if (hundredBouncesUnlocked == 1)
                        thread.playerStats.hundredBouncesUnlocked = true;
                    else
                        thread.playerStats.hundredBouncesUnlocked = false;

                }

                if (textReader.NodeType == XmlNodeType.Element && textReader.Name == "inOffPerlUnlocked")
                {
                    int inOffPerlUnlocked = textReader.ReadElementContentAsInt();
                    if (inOffPerlUnlocked == 1)
                        thread.playerStats.inOffPerlUnlocked = true;
                    else
                        thread.playerStats.inOffPerlUnlocked = false;

                }

                if (textReader.NodeType == XmlNodeType.Element && textReader.Name == "mexicanUnlocked")
                {
                    int mexicanUnlocked = textReader.ReadElementContentAsInt();
                    if (mexicanUnlocked == 1)
                        thread.playerStats.mexicanUnlocked = true;
                    else
                        thread.playerStats.mexicanUnlocked = false;

                }

                // Each node is compared against every stage and level name; S2_L1Score matches
                // only at i = 1, j = 0. Elements beyond StageData's size match nothing and are
                // ignored, and entries with no element keep their current values.
                for (int i = 0; i < thread.playerStats.StageData.GetLength(0); i++)
                {
                    for (int j = 0; j < thread.playerStats.StageData.GetLength(1); j++)
                    {
                        if (textReader.NodeType == XmlNodeType.Element)
                        {
                            if (textReader.Name == "S" + (i + 1) + "_L" + (j + 1) + "Score")
                            {
                                thread.playerStats.StageData[i, j].Score = textReader.ReadElementContentAsInt();

                            }



                        }
                        if (textReader.NodeType == XmlNodeType.Element)
                        {
                            if (textReader.Name == "S" + (i + 1) + "_L" + (j + 1) + "Name")
                                thread.playerStats.StageData[i, j].playerName = textReader.ReadElementContentAsString();
                        }





                        if (textReader.NodeType == XmlNodeType.Element)
                        {
                            if (textReader.Name == "S" + (i + 1) + "_L" + (j + 1) + "Unlocked")
                            {
                                int unlocked = textReader.ReadElementContentAsInt();
                                if (unlocked == 1)
                                    thread.playerStats.StageData[i, j].Unlocked = true;
                                else
                                    thread.playerStats.StageData[i, j].Unlocked = false;

                            }
                        }

                    }
                }


            }
            textReader.Close();
            }
            catch (Exception)
            {
                // Any failure, including a value that is not a number, turns on the warning.
                // Values read before the failure stay applied; the file and container are let go.
                if (textReader != null)
                    textReader.Close();
                NoSave = true;
            }

            // Disposed on both the success and the failure paths; it stays null if OpenContainer
            // threw.
            if (container != null)
                container.Dispose();
        }

        /// <summary>
        /// Warning alpha from 0 to 255, kept across frames.
        /// </summary>
        static float noSaveAlpha = 0;
        /// <summary>
        /// Only issues Draw calls, so it must run between Begin and End on
        /// EngineResources.spriteBatch. The flag stays set after the fade ends, so the timer keeps
        /// growing and the warning draws fully transparent until the next load clears it.
        /// </summary>
        public static void DrawNoSaveScreen()
        {
            if (MemoryCard.NoSave)
            {
                // For the first noSaveTime (2) seconds the warning fades in by 10 per call, then
                // fades out by 10 per call. The step is per frame: 255 / 10 rounds up to 26
                // frames, about 0.43 s at 60 frames a second.
                noSaveTimer += EngineResources.gameTime.ElapsedGameTime.Milliseconds / 1000f;
                // The timer adds only the milliseconds part of each frame's time, so a 1.2-second
                // frame adds 0.2 s.
                if (noSaveTimer < noSaveTime)
                {
                    noSaveAlpha += 10;
                    if (noSaveAlpha > 255)
                        noSaveAlpha = 255;
                }
                else
                {
                    noSaveAlpha -= 10;
                    if (noSaveAlpha < 0)
                        noSaveAlpha = 0;
                }
                // The backdrop uses half the warning alpha, so at full fade it reaches 255 * 0.5 =
                // 127.5, cast to 127.
                EngineResources.spriteBatch.Draw(GameData.blankTexture, new Rectangle(0, 0, EngineResources.graphicsManager.GraphicsDevice.Viewport.Width, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height), new Color((byte)0, (byte)0, (byte)0, (byte)(noSaveAlpha * .5f)));
                // Setting the origin to half the texture size centres the image on the viewport's
                // centre.
                EngineResources.spriteBatch.Draw(GameData.noSave, new Vector2(EngineResources.graphicsManager.GraphicsDevice.Viewport.Width / 2, EngineResources.graphicsManager.GraphicsDevice.Viewport.Height / 2), null, new Color((byte)255, (byte)255, (byte)255, (byte)noSaveAlpha), 0, new Vector2(GameData.noSave.Width / 2, GameData.noSave.Height / 2),1, SpriteEffects.None, 1);
            }

        }
        #endregion
    }
}
