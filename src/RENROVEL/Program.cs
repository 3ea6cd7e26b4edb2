/*
 * Opens the details web service at the ServiceUrl setting before running the main window, and
 * closes it in finally once the window exits or throws; if OpenHost fails, no window is shown.
 */
using System;
using System.Configuration;
using System.ServiceModel.Web;
using System.Windows.Forms;
using RENROVEL.WCF;

namespace RENROVEL
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            WebServiceHost host = OpenHost(ConfigurationManager.AppSettings["ServiceUrl"]);
            try
            {
                Application.EnableVisualStyles();
                Application.Run(new MainForm());
            }
            finally
            {
                host.Close();
            }
        }

        public static WebServiceHost OpenHost(string url)
        {
            var host = new WebServiceHost(typeof(Service), new Uri(url));
            host.Open();
            return host;
        }
    }
}
