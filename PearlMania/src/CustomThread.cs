/*
 * Runs a player save or load on a worker thread and reports back through the completed flag. The
 * caller fills in the title, file name and player or stats, stores the running Thread in thread,
 * and starts it on one of the two methods. Both methods set completed whether the MemoryCard call
 * returns or throws.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;

namespace PearlMania
{
    public class CustomThread
    {
        public bool completed;
        public bool threadIsAlive;
        public Player player;
        public PlayerSaveData playerStats;
        public String gameTitle;
        public String gameFile;
        public Thread thread;

        public void PlayerSaveDataThread()
        {
            try
            {
                // thread must already hold the Thread running this method; otherwise this line
                // throws and the save is treated as failed.
                thread.SetProcessorAffinity(new int[] { 4 });
                MemoryCard.SavePlayerData(gameTitle, gameFile, this);
                completed = true;
            }
            catch (Exception e)
            {

                // completed is set even on failure, so a waiting caller always stops waiting;
                // the no-save warning tells the player the save was lost.
                MemoryCard.NoSave = true;
                completed = true;

            }
        }

        public void PlayerLoadDataThread()
        {
            try
            {
                thread.SetProcessorAffinity(new int[] { 4 });
                MemoryCard.LoadPlayerData(ref player.saveData, gameTitle, gameFile, this);
                player.saveData.loaded = true;
                completed = true;
            }
            catch (Exception e)
            {
                // A failed load is still marked loaded, so anything waiting on that flag goes on
                // with whatever saveData already held.
                player.saveData.loaded = true;
                completed = true;
            }
        }
    }
}
