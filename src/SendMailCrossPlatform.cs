/*
 * Opens the mail client through a mailto URL.
 */
using UnityEngine;

public class SendMailCrossPlatform 
{
	public static void SendEmail(string email,string subject,string body)
	{
		subject = SendMailCrossPlatform.MyEscapeURL(subject);
		body = SendMailCrossPlatform.MyEscapeURL(body);
		
		Application.OpenURL("mailto:"+email+"?subject="+subject+"&body="+body); 
	}
	
	public static string MyEscapeURL (string url)
	{
		// EscapeURL encodes spaces as "+", which mail clients show literally, so they become %20.
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
