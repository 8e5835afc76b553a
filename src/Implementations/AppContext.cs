/*
 * Holds the logged-in user's data and the machine details for the launcher. The user fields all
 * read through UserLoginInfo, so they stay null until it is assigned.
 */
using System.Windows;
using System.Windows.Media;
using ZALRIREN.Framework.BaseControls.Windows;
using ZALRIREN.Framework.Models;
using Alnonex.Framework.Api;
using Alnonex.Framework.Utility;

namespace ZALRIREN.Framework.Launcher.Implementations
{
    public class AppContext : IContext
    {
        public UserLoginData UserLoginInfo { get; set; }

        public string UserCode => UserLoginInfo?.user_code;

        public string UserNo => UserLoginInfo?.operator_no;

        public string UserName => UserLoginInfo?.operator_name;

        public string UserToken => UserLoginInfo?.user_token;

        public HFMessageContext MessageContext => Singleton<HFMessageContext>.Instance;

        public string IPAddress { get; set; }

        public string WindowsVersion { get; set; }
        public string HardDiskNumber { get; set; }
        public string CpuSerialNo { get; set; }

        public bool VerifyAuthorization()
        {
            // Only the presence of a token is checked, so a null UserLoginInfo or an empty token
            // both give false.
            return !string.IsNullOrEmpty(UserToken);
        }

        public Brush GetWindowBackBrush()
        {
            // This gives null when the key is missing, or when the resource found is not a Brush.
            return Application.Current.TryFindResource(ZalrirenColors.WindowBack) as Brush;
        }
    }
}
