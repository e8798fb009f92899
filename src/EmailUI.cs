using System;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using UnityEngine;

public class EmailUI : UILogicBase
{
    private static EmailUI _instance;

    public static EmailUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EmailUI();
            }

            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.EmailUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, o => { CloseUI(); });
        mono.AddClick(transform.Find("info/Sprite1/Button").gameObject, SendEmail);
    }

    private void SendEmail(GameObject go)
    {
        string zhuti = transform.Find("info/zhuti/Input").gameObject.GetComponent<UIInput>().value;
        string neirong = transform.Find("info/neirong/Input").gameObject.GetComponent<UIInput>().value;

        if (string.IsNullOrEmpty(zhuti))
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.qingtianxiezhuti), Color.red);
            return;
        }

        if (string.IsNullOrEmpty(neirong))
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.qingtianxieneirong), Color.red);
            return;
        }

        try
        {
            using var mail = new MailMessage();
            mail.From = new MailAddress("feedback@studio.example");
            mail.To.Add("feedback@studio.example");
            var model = " 像素探险队 苹果";
            #if UNITY_ANDROID
			    model = " 像素探险队 安卓";
            #endif
            mail.Subject = zhuti + model + Application.version;
            mail.Body = neirong;
            using SmtpClient client = new SmtpClient();

            client.Host = "smtp.qq.com";
            client.Credentials = new NetworkCredential("feedback@studio.example", Environment.GetEnvironmentVariable("GAME_MAIL_PASSWORD"));
            ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            client.EnableSsl = true;

            client.SendCompleted += Client_SendCompleted;
            client.Send(mail);

            CloseUI();
            Singleton<TimerManager>.Instance.Schedule(1f, (timer) =>
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                PopWordUI.Instance.Pop(Language.GetLanguage(Language.fasongchenggong), Color.green);
            });
        }
        catch (MissingMethodException ex)
        {
            SendEmailUrl();

            Debug.LogError("111" + ex);
        }
        catch (Exception e)
        {
            SendEmailUrl();
            Debug.LogError(e);
        }
    }


    private static void Client_SendCompleted(object sender, AsyncCompletedEventArgs e)

    {
        if (e.Error != null)
        {
            Debug.LogError(e.Error);
            PopWordUI.Instance.Pop(e.Error.ToString(), Color.red);
        }
    }

    public void SendEmailUrl()
    {
        string zhuti = transform.Find("info/zhuti/Input").gameObject.GetComponent<UIInput>().value;
        string neirong = transform.Find("info/neirong/Input").gameObject.GetComponent<UIInput>().value;
        string emailname = "feedback@studio.example";
        string email_title = MyEscapeURL(zhuti + " 地牢探险队");
        string email_body = MyEscapeURL(neirong);
        Application.OpenURL(new Uri("mailto:" + emailname + "?subject=" + email_title + "&body=" + email_body).AbsoluteUri);
        Debug.LogError("SendEmailUrl");
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
