/*
 * Remote endpoints for content, authentication and login as strings.
 */
namespace IxvaNiaUpdater.Classes.ELBEVELNetwork
{
    public struct FTESRemoteRouterInfo
    {
        public string      _cdn;
        public string      _auth;
        public string      _login;
    }
}
