// Stand-in for XNA 3.1 GamerServices (Xbox Live sign-in, marketplace, Guide): nobody is signed in,
// the game is a trial, and the storage-device selector hands back a folder on disk at once.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

[assembly: InternalsVisibleTo("PearlMania.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        static bool isTrialMode = true;

        /// <summary>
        /// The game is unpaid; only the tests change this.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            internal set { isTrialMode = value; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Nobody is signed in, so the marketplace refuses, as XNA did.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new InvalidOperationException("No gamer is signed in to Xbox LIVE.");
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return new CompletedAsyncResult(callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }
    }

    public class Gamer
    {
        static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        /// <summary>
        /// Nobody is signed in, so no gamer has a tag.
        /// </summary>
        public string Gamertag
        {
            get { return null; }
        }

        public IAsyncResult BeginGetProfile(AsyncCallback callback, object state)
        {
            return new CompletedAsyncResult(callback, state);
        }

        public GamerProfile EndGetProfile(IAsyncResult result)
        {
            return new GamerProfile();
        }
    }

    public class SignedInGamer : Gamer
    {
    }

    public class SignedInGamerCollection
    {
        /// <summary>
        /// Nobody is signed in on any controller.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public class GamerProfile
    {
        public Texture2D GamerPicture
        {
            get { return null; }
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    /// <summary>
    /// An operation that finished when it began; the callback, if any, is called at once.
    /// </summary>
    class CompletedAsyncResult : IAsyncResult
    {
        object asyncState;
        WaitHandle asyncWaitHandle = new ManualResetEvent(true);

        public CompletedAsyncResult(AsyncCallback callback, object state)
        {
            asyncState = state;
            if (callback != null)
                callback(this);
        }

        public object AsyncState
        {
            get { return asyncState; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return asyncWaitHandle; }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }
    }
}
