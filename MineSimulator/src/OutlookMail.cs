/*
 * Sends a plain-text mail through Outlook with COM late binding. GetInstalledOutlookType finds the
 * Outlook.Application type, first through the unversioned ProgID and then through the highest
 * numeric version subkey under the current user's Office registry key. SendMail creates the
 * application, builds a mail item, sets To, Subject and Body, adds an optional attachment, sends,
 * and deletes the attachment file. Failures are reported through the out error string, and success
 * means that string stayed empty.
 */
using System;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.Globalization;

namespace MineSimulator
{
	/// <summary>
	/// Class to send mail using Outlook MAPI-enabled (Outlook 2000 and above).
	/// Only plain text is allowed, no support for HTML.
	/// </summary>
	internal class OutlookMail
	{
		/// <summary>
		/// Returns true only if Outlook was found and no exception was raised. Otherwise error holds the reason.
		/// </summary>
		public static bool SendMail(string toValue, string subjectValue, string bodyValue, string attachment, bool compressAttachment, out string error)
		{
			// The return value depends only on error staying empty.
			error			= "";
            object appObj	= null;
            object mailItems = null;

            try
            {
                // try to get running Outlook instance
                Type outlookType    = GetInstalledOutlookType();
                if (outlookType != null)
                {
                    // try to get active instance
                    try
                    {
                        // A failure here is ignored, and the unversioned ProgID is tried next. If
                        // that ProgID is not registered, CreateInstance gets null, throws, and the
                        // outer catch records the message.
                        appObj			= Activator.CreateInstance(outlookType);
                    }
                    catch {}

                    // if not, create new one
                    if (appObj == null)
                    {
                        appObj          = Activator.CreateInstance(Type.GetTypeFromProgID("Outlook.Application"));
                    }

                    // get outlook email creator
                    mailItems       = appObj.GetType().InvokeMember("CreateItem", BindingFlags.InvokeMethod, null, appObj, new object[]{0});

                    // set email data
                    mailItems.GetType().InvokeMember("To", BindingFlags.SetProperty, null, mailItems, new object[] {toValue});
                    // Properties are set by name through InvokeMember on the late-bound item that
                    // CreateItem(0) returns, the mail item kind.
                    mailItems.GetType().InvokeMember("Subject", BindingFlags.SetProperty, null, mailItems, new object[] {subjectValue});
                    mailItems.GetType().InvokeMember("Body", BindingFlags.SetProperty, null, mailItems, new object[] {bodyValue});
                    
                    // attach file
				    if (attachment != null){
                        object olAttach = mailItems.GetType().InvokeMember("Attachments", BindingFlags.GetProperty, null, mailItems, null);
                        // Attachments.Add gets the path, and its three optional arguments are left
                        // as Type.Missing.
                        olAttach.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, olAttach, new object[] {attachment, Type.Missing, Type.Missing, Type.Missing});
                    }
                    mailItems.GetType().InvokeMember("Send", BindingFlags.InvokeMethod, null, mailItems, null);

                    // delete temp files
				    if (attachment != null && File.Exists(attachment)){
					    // The file is deleted only after Send returns. If an earlier step throws,
					    // the file is left on disk.
					    File.Delete(attachment);
				    }
                }
                else
                {
                    error = "Outlook is not installed.";
                }
            }
            catch(Exception ex)
            {
                // Any exception message becomes the error, which makes SendMail return false.
                error = ex.Message;
            }

		    if (error == "") return true;
            return false;
        }

		public static bool IsOutlookInstalled()
		{
			Type outlookType = GetInstalledOutlookType();
			return (outlookType != null)? true : false;
		}

		public static Type GetInstalledOutlookType()
		{
            // With throwOnError false, a missing ProgID yields null instead of an exception.
            Type outlookType    = Type.GetTypeFromProgID("Outlook.Application", false);

			if (outlookType == null){

				//search for ms outlook in the registry
				RegistryKey officeKey = null;

                try
				{
					officeKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office", false);
					if (officeKey != null){
						double topVNum 		= 0;
						double vNum			= 0;

                        // Each subkey name is parsed with en-US number format, so "16.0" becomes
                        // 16. Names that fail to parse stay 0 and never win, and the highest value
                        // is kept.
                        string[] names		= officeKey.GetSubKeyNames();
                        for (int i = 0; i < names.Length; i++)
                        {
							vNum			= 0;
							try
							{
                                vNum		= Convert.ToDouble(names[i], CultureInfo.CreateSpecificCulture("en-US").NumberFormat);
							}
                            catch {}
                            if (vNum > topVNum) topVNum = vNum;
                        }
						officeKey.Close();

                        if (topVNum != 0){
							// ToString uses the current culture, so a comma decimal separator is
							// replaced with a dot. For example, 16 becomes
							// "Outlook.Application.16".
							outlookType	= Type.GetTypeFromProgID("Outlook.Application." + topVNum.ToString().Replace(",", "."), false);
                        }
					}
				}
				catch
				{
                    // On any registry or lookup error the key is closed and outlookType is
                    // returned as found so far.
                    if (officeKey != null) officeKey.Close();
				}
			}
			return outlookType;
		}
	}
}
