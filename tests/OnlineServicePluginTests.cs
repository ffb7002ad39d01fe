/*
 * xUnit tests of OnlineServicePlugin, driven through ExampleHost. Most tests build a host from the
 * shipped config or a missing file and may rewrite nodes of the loaded XML. They then call
 * Initialize and check the enable flag, caption, address, port, URL and display type. Others cover
 * form reuse and disposal, logon replies and the refused password change.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Example;
using PluginInterface;
using Xunit;

namespace Tests
{
    public class OnlineServicePluginTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts with a fresh
        /// plugin.
        /// </summary>
        private OnlineServicePlugin.OnlineServicePlugin myPlugin = new OnlineServicePlugin.OnlineServicePlugin();

        /// <summary>
        /// 由示例宿主载入随插件发布的 LorviLia.xml，返回其配置文档以便改写
        /// </summary>
        private XmlDocument LoadShippedConfig(string curServer)
        {
            // If the shipped file is absent, no entry is registered, the cast yields null and
            // reading XmlDoc throws NullReferenceException.
            ExampleHost host = new ExampleHost(myPlugin, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, myPlugin.ConfigFileName), curServer);
            return ((PluginConfigInfo)host.HtConfigInfo[myPlugin.Name]).XmlDoc;
        }

        private void SetNode(XmlDocument configXml, string name, string value)
        {
            // The path assumes the root element is ConfigInfo. A missing node is appended to the
            // root, and edits land in the very document the host registered.
            XmlNode node = configXml.SelectSingleNode("ConfigInfo/" + name) ?? configXml.DocumentElement.AppendChild(configXml.CreateElement(name));
            node.InnerText = value;
        }

        [Theory]
        [InlineData("0", 8080)]
        [InlineData("1", 8082)]
        public void Initialize_ShippedConfig_BuildsUrlFromChosenServerList(string curServer, int port)
        {
            LoadShippedConfig(curServer);
            myPlugin.Initialize();
            Assert.True(myPlugin.IsEnable);
            Assert.Equal("在线客服", myPlugin.Text);
            Assert.Equal("127.0.0.1", myPlugin.IpAddress);
            Assert.Equal(port, myPlugin.Port);
            Assert.Equal("http://127.0.0.1:" + port + "/service/index.html", myPlugin.CommunicationUrl);
        }

        [Fact]
        public void Initialize_WithoutConfigEntry_LeavesPluginDisabled()
        {
            new ExampleHost(myPlugin, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "missing.xml"), "0");
            myPlugin.Initialize();
            Assert.False(myPlugin.IsEnable);
            Assert.Equal(string.Empty, myPlugin.CommunicationUrl);
        }

        [Fact]
        public void Initialize_ServerIndexMinusOne_PicksListedServer()
        {
            // With index -1 the test accepts either listed netcom port rather than a fixed one.
            SetNode(LoadShippedConfig("1"), "CurNetcomServer", "-1");
            myPlugin.Initialize();
            Assert.Contains(myPlugin.Port, new[] { 8081, 8082 });
        }

        [Fact]
        public void Initialize_HttpAndDisplayTypesNodes_OverrideDefaults()
        {
            XmlDocument configXml = LoadShippedConfig("0");
            SetNode(configXml, "Http", "https://");
            // The value 2 has no named member, and C# still allows the cast.
            SetNode(configXml, "DisplayTypes", "2");
            myPlugin.Initialize();
            Assert.Equal("https://127.0.0.1:8080/service/index.html", myPlugin.CommunicationUrl);
            Assert.Equal((DisplayTypes)2, myPlugin.DisplayType);
        }

        [Fact]
        public void Initialize_EnableNotTrue_LeavesPluginDisabled()
        {
            // Any Enable text other than a true value should leave the plugin disabled.
            SetNode(LoadShippedConfig("0"), "Enable", "no");
            myPlugin.Initialize();
            Assert.False(myPlugin.IsEnable);
        }

        [Fact]
        public void GetForm_OpensBrowserWindowAndReusesItUntilClosed()
        {
            LoadShippedConfig("0");
            myPlugin.Initialize();
            string info = string.Empty;
            Form form = myPlugin.GetForm(false, ref info);
            WebBrowser browser = form.Controls.OfType<WebBrowser>().Single();
            Assert.IsType<OnlineServicePlugin.BrowseForm>(form);
            Assert.Equal(DockStyle.Fill, browser.Dock);
            // While the form is open, GetForm returns the same instance whatever isLoad is.
            Assert.Same(form, myPlugin.GetForm(true, ref info));
            form.Show();
            // Closing a shown modeless form disposes it, so the next GetForm must build a new one.
            form.Close();
            Form next = myPlugin.GetForm(false, ref info);
            Assert.NotSame(form, next);
            myPlugin.Dispose();
            Assert.True(next.IsDisposed);
        }

        [Fact]
        public void LogonSucceedsAndPasswordChangeIsRefused()
        {
            string info = string.Empty;
            // Logon needs no host or Initialize here.
            Assert.True(myPlugin.Logon(ref info));
            Assert.Equal("登录成功！", info);
            info = string.Empty;
            Assert.True(myPlugin.AgencyLogon(ref info));
            Assert.Equal("登录成功！", info);
            // default(ChgPWD) is 0.
            Assert.False(myPlugin.chgPWD(default(ChgPWD), "new", "old", ref info));
            Assert.Equal("此插件不支持修改密码！", info);
        }
    }
}
