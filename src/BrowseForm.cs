/*
 * A window that shows the service page at the given address in one WebBrowser docked to fill it;
 * GetForm returns this type, as the tests check.
 */
using System;
using System.Windows.Forms;

namespace OnlineServicePlugin
{
    /// <summary>
    /// 描 述：在线客服页面窗口
    /// </summary>
    public class BrowseForm : Form
    {
        private WebBrowser myBrowser = new WebBrowser();

        /// <summary>
        /// 在铺满窗口的浏览器中打开客服页面
        /// </summary>
        /// <param name="url">客服页面地址</param>
        public BrowseForm(Uri url)
        {
            myBrowser.Dock = DockStyle.Fill;
            myBrowser.Url = url;
            this.Controls.Add(myBrowser);
        }
    }
}
