// Stand-in for the Google Data API client and the Gmail contacts service (see README.md). The
// contacts come from the local Atom feed file named by the GDATA_CONTACTS_FEED setting (an
// environment variable); with none, or a file that cannot be read, the request fails.
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml.Linq;
using Google.GData.Client;
using Google.GData.Extensions;

namespace Google.Contacts
{
    public class ContactsRequest
    {
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        private static readonly XNamespace GData = "http://schemas.google.com/g/2005";

        private RequestSettings m_Settings;

        public ContactsRequest(RequestSettings Settings)
        {
            m_Settings = Settings;
        }

        public Feed<Contact> GetContacts()
        {
            string FeedFile = Environment.GetEnvironmentVariable("GDATA_CONTACTS_FEED");
            if (String.IsNullOrEmpty(FeedFile))
            {
                throw new WebException("No contacts feed is set (GDATA_CONTACTS_FEED).");
            }

            XDocument FeedDoc;
            try
            {
                FeedDoc = XDocument.Load(FeedFile);
            }
            catch (Exception e)
            {
                throw new WebException("Failed to read the contacts feed - " + FeedFile, e);
            }

            List<Contact> Entries = new List<Contact>();
            foreach (XElement Entry in FeedDoc.Descendants(Atom + "entry"))
            {
                Contact C = new Contact();
                C.Title = (string)Entry.Element(Atom + "title");
                foreach (XElement Email in Entry.Elements(GData + "email"))
                {
                    C.Emails.Add(new EMail { Address = (string)Email.Attribute("address") });
                }
                Entries.Add(C);
            }

            return new Feed<Contact>(Entries);
        }
    }
}
