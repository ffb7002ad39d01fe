/*
 * Runs the online-service plugin outside the client program. A minimal IPluginHost loads the
 * plugin's XML config into a table keyed by plugin name, records the chosen server under the
 * Systems section and attaches itself to the plugin. Main then initializes the plugin. If it is
 * enabled, Main prints its caption and service URL, runs its form until the form closes and then
 * disposes the plugin. The host is built before Initialize, so the configuration is in place when
 * the plugin initializes.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using PluginInterface;

namespace Example
{
    /// <summary>
    /// 描 述：示例宿主，只做客户端程序加载本插件的那一部分
    /// </summary>
    public class ExampleHost : IPluginHost
    {
        private Hashtable myHtConfigInfo = new Hashtable();
        private ConfigurationInfo myConfigurationInfo = new ConfigurationInfo();

        /// <summary>
        /// 载入插件配置文件（文件不存在时不登记），设置当前服务器，并把自身交给插件
        /// </summary>
        /// <param name="plugin">插件</param>
        /// <param name="configPath">插件配置文件路径</param>
        /// <param name="curServer">Systems 节的 CurServer：0 电信，其他为网通</param>
        public ExampleHost(IPlugin plugin, string configPath, string curServer)
        {
            // A missing file registers nothing, so the plugin finds no entry under its name and
            // stays disabled, with an empty URL, as the tests expect.
            if (File.Exists(configPath))
            {
                PluginConfigInfo configInfo = new PluginConfigInfo();
                configInfo.XmlDoc = new XmlDocument();
                configInfo.XmlDoc.Load(configPath);
                // Keyed by plugin.Name, so a second host for the same plugin replaces the earlier
                // entry.
                myHtConfigInfo[plugin.Name] = configInfo;
            }
            myConfigurationInfo.getSection("Systems")["CurServer"] = curServer;
            // Assigned last, once the config table and CurServer are filled in.
            plugin.Host = this;
        }

        /// <summary>
        /// 插件配置表
        /// </summary>
        public Hashtable HtConfigInfo
        {
            get
            {
                return myHtConfigInfo;
            }
        }

        /// <summary>
        /// 系统配置
        /// </summary>
        public ConfigurationInfo ConfigurationInfo
        {
            get
            {
                return myConfigurationInfo;
            }
        }

        /// <summary>
        /// 用法：Example.exe [配置文件路径] [CurServer]
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            IPlugin plugin = new OnlineServicePlugin.OnlineServicePlugin();
            // With no arguments, the config file named by the plugin is looked up beside the
            // executable.
            string configPath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, plugin.ConfigFileName);
            // The host is not kept here; the plugin holds it through its Host property.
            new ExampleHost(plugin, configPath, args.Length > 1 ? args[1] : "0");
            plugin.Initialize();
            if (!plugin.IsEnable)
            {
                Console.WriteLine("插件未启用");
                // Returns without showing a form and without calling Dispose.
                return;
            }
            Console.WriteLine(plugin.Text);
            Console.WriteLine(plugin.CommunicationUrl);
            string info = string.Empty;
            // Application.Run blocks until the returned form closes; the info text is not read.
            Application.Run(plugin.GetForm(false, ref info));
            plugin.Dispose();
        }
    }
}
