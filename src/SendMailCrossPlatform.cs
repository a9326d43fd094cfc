/*
 * Opens a mail app through a mailto link with an escaped subject and body.
 */
using System;
using UnityEngine;


public class SendMailCrossPlatform 
{
	// open a mail app

	public static void SendEmail(string email, string subject, string body){
		subject = MyEscapeURL(subject); 
		body = MyEscapeURL(body);
		Application.OpenURL ("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	public static string MyEscapeURL (string url){
		// EscapeURL turns spaces into +, which mailto does not read as a space; %20 is read as
		// one.
		return WWW.EscapeURL (url).Replace ("+", "%20");
	}
}
