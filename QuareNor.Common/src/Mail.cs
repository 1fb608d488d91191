/*
 * Sends one HTML mail to each address in a semicolon-separated list, through either
 * System.Net.Mail's SmtpClient or System.Web.Mail's SmtpMail. Each Send overload builds its
 * message once, then loops over the recipients, replacing the recipient and sending. A failure for
 * one address is caught and its message appended with an "<br />" separator while the loop goes
 * on. The result is empty only when every send succeeded. JmailSend takes no input and returns an
 * empty string.
 */
using System;
using System.Web;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web.Security;
using System.Security;
using System.Security.Authentication;

namespace QuareNor.Common
{
    public struct Mail
    {
        /// <summary>
        /// 使用System.Net.Mail命名空间下的SmtpClient
        /// </summary>
        /// <param name="username">smtp服务器身份验证的用户名</param>
        /// <param name="password">smtp服务器身份验证的密码</param>
        /// <param name="host">smtp服务器</param>
        /// <param name="port">smtp端口号</param>
        /// <param name="ssl">是否使用SSL加密（端口为25时不设置）</param>
        /// <param name="from">邮件的发送者，即显示在“发件人”栏的名字</param>
        /// <param name="nickname">发件人昵称</param>
        /// <param name="to">接受者，即此邮件是要寄到哪个邮箱，如果有多个邮箱，请使用分号“;”分开</param>
        /// <param name="title">邮件标题</param>
        /// <param name="content">邮件主要内容</param>
        /// <returns>如果发送成功，则返回空字符串，如果出错，则返回提示信息</returns>
        public static string Send(string username, string password, string host, int port, bool ssl, string from, string nickname, string to,
            string title, string content)
        {
            StringBuilder strErr = new StringBuilder();
            System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient(host, port);
            smtpClient.UseDefaultCredentials = false;
            smtpClient.Credentials = new System.Net.NetworkCredential(username, password);
            smtpClient.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
            // On port 25 EnableSsl keeps its default of false whatever ssl says; on any other port
            // it takes ssl.
            if (port != 25)
                smtpClient.EnableSsl = ssl;
            System.Net.Mail.MailMessage mailMessage = new System.Net.Mail.MailMessage();
            mailMessage.From = new System.Net.Mail.MailAddress(from, nickname);
            mailMessage.Subject = title;
            mailMessage.SubjectEncoding = Encoding.UTF8;
            mailMessage.Body = content;
            mailMessage.BodyEncoding = Encoding.UTF8;
            mailMessage.IsBodyHtml = true;
            mailMessage.Priority = System.Net.Mail.MailPriority.High;//优先级
            // Split keeps empty entries, so a trailing ';' yields an empty address. The
            // MailAddress constructor throws for it, and that is reported like a failed send.
            string[] toAdd = to.Split(';');
            foreach (string f in toAdd)
            {
                try
                {
                    // Clearing To first sends each recipient a separate message. Without it, each
                    // send would also go to every earlier address again.
                    mailMessage.To.Clear();
                    mailMessage.To.Add(new System.Net.Mail.MailAddress(f));                    
                    smtpClient.Send(mailMessage);
                }
                catch (Exception e)
                {
                    // The "<br />" separator lets the joined errors be shown as HTML lines.
                    strErr.Append(e.Message + "<br />");
                }
            }
            return strErr.ToString();
        }

        /// <summary>
        /// 使用System.Web.Mail命名空间下的SmtpMail发送电子邮件
        /// </summary>
        /// <param name="username">smtp服务器身份验证的用户名</param>
        /// <param name="password">smtp服务器身份验证的密码</param>
        /// <param name="host">smtp服务器</param>
        /// <param name="from">邮件的发送者，即显示在“发件人”栏的名字</param>
        /// <param name="to">接受者，即此邮件是要寄到哪个邮箱，如果有多个邮箱，请使用分号“;”分开</param>
        /// <param name="title">邮件标题</param>
        /// <param name="content">邮件主要内容</param>
        /// <returns>如果发送成功，则返回空字符串，如果出错，则返回提示信息</returns>
        public static string Send(string username, string password, string host, string from, string to,
            string title, string content)
        {
            StringBuilder strErr = new StringBuilder();
            System.Web.Mail.MailMessage mailMessage = new System.Web.Mail.MailMessage();
            // These CDO fields turn on SMTP authentication, with "1" for basic, using the username
            // and password set below.
            mailMessage.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");
            mailMessage.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", username);
            mailMessage.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", password);
            // SmtpServer is static, so this sets the server for every SmtpMail send in the
            // process.
            System.Web.Mail.SmtpMail.SmtpServer = host;
            mailMessage.From = from;
            mailMessage.Subject = title;
            mailMessage.BodyEncoding = System.Text.Encoding.UTF8;
            mailMessage.BodyFormat = System.Web.Mail.MailFormat.Html;
            mailMessage.Body = content;
            string[] toAdd = to.Split(';');
            foreach (string f in toAdd)
            {
                try
                {
                    // To is a plain string here, so assigning it replaces the previous recipient,
                    // as Clear does in the other overload.
                    mailMessage.To = f;
                    System.Web.Mail.SmtpMail.Send(mailMessage);
                }
                catch (Exception e)
                {
                    strErr.Append(e.Message + "<br />");
                }
            }
            return strErr.ToString();
        }

        public static string JmailSend()
        {
            StringBuilder strErr = new StringBuilder();
            return strErr.ToString();
        }
    }
}
