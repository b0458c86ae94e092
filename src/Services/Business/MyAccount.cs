/*
 * Holds the logged-in account as a lazily created singleton and runs the login sequence.
 * LoginAsync connects the trading comm service first and opens the market data connection only
 * after that login succeeds. Callers store the credentials and the logon response through the
 * setters.
 */
using System;
using System.Threading.Tasks;
using NLog;

namespace OmmBase.Services.Business
{
    public class MyAccount
    {
        private static readonly Lazy<MyAccount> Lazy = new Lazy<MyAccount>(() => new MyAccount());
        private readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

        private MyAccount()
        {
        }

        public string Credentials { get; private set; }


        public OmmProtocol.LogonResponse AccountLogonResponse { get; private set; }

        public static MyAccount Instance => Lazy.Value;

        public async ValueTask<bool> LoginAsync(string groupname, string username, string password)
        {
            _log.Debug("ConnectAsync...");
            System.Diagnostics.Debug.Print("ConnectAsync...");
            var loginStatus = await OmmTcpCommService.Instance.ConnectAsync(groupname, username, password);
            // A failed login skips the market data connection, and the result of the comm login
            // alone is returned.
            if (loginStatus) await OmmTcpMarketDataService.Instance.ConnectAsync();

            return loginStatus;
        }

        public void SetCredentials(string credentials)
        {
            Credentials = credentials;
        }

        public void SetAccount(OmmProtocol.LogonResponse logonResponse)
        {
            AccountLogonResponse = logonResponse;
        }
    }
}
