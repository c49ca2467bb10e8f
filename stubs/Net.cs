// Stand-in for XNA 3.1 networking (Microsoft.Xna.Framework.Net): only the names the loading
// screen mentions; no session is ever made.
namespace Microsoft.Xna.Framework.Net
{
    public class NetworkSession
    {
        public NetworkSessionState SessionState
        {
            get { return NetworkSessionState.Ended; }
        }

        public void Update()
        {
        }
    }

    public enum NetworkSessionState
    {
        Ended
    }
}
