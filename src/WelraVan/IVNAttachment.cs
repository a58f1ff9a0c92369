/*
 * Contract for one attachment's ID, name, URL, source and added date, plus an InitCOM method that
 * takes a field collection.
 */
using System;
using System.Runtime.InteropServices;
using MqDBTools404;

namespace WelraVan
{
	/// <summary>
	/// Defines the properties of an attachment.
	/// </summary>
	[GuidAttribute("D8DAA307-15BC-488E-A6DC-2A09954EC0E2")]
	public interface IVNAttachment
	{
		int ID
		{
			set;
			get;
		}

		string Name
		{
			set;
			get;
		}

        string URL
		{
			set;
			get;
		}

		AttachmentSource Source
		{
			set;
			get;
		}

		DateTime AddedDate
		{
            set;
            get;
		}

        void InitCOM(CMqFieldCollection oFlds);
	}
}
