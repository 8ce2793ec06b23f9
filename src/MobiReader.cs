/*
 * Builds the list sources for the browsing pages by filtering the full record set from
 * MainPage.GetMobiRecords on mainPage, subject and category. Most methods keep only the first
 * matching record for each distinct value of one field, so a page can show one row per subject,
 * category or name. processNameTwoRows is the exception and keeps every match. Each call re-reads
 * the full set and scans it once, and the results keep the source order. Filters call Equals on
 * the record's field, so a record whose compared field is null can throw NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Runtime.Serialization.Json;
using System.IO.IsolatedStorage;

namespace MobiReader
{
    public class MobiReader
    {
        /// <summary>
        /// Assource List of Subject
        /// </summary>
        /// <param name="mainPage"></param>
        /// <returns></returns>
        public static List<MobiRecord> processSubject(string mainPage)
        {

            // Example: the records (A, Math), (B, Math), (A, Math) and (A, Art) with mainPage A
            // give the first (A, Math) and then (A, Art). The (B, Math) record does not mark Math
            // as seen, because a subject is recorded only after the mainPage test passes.
            List<MobiRecord> allList=MainPage.GetMobiRecords();
            List<MobiRecord> newList=new List<MobiRecord>();

            // Seen values are kept in a List, so Contains is a linear scan and the cost grows with
            // the number of records times the number of distinct subjects.
            List<String> subjectList = new List<string>();

            foreach (MobiRecord record in allList)
            {
                string subject = record.subject;

                if (!(subjectList.Contains(subject)))
                {
                    if (record.mainPage.Equals(mainPage))
                    {
                        subjectList.Add(subject);
                        newList.Add(record);
                    }
                }

            }


            return newList;
        }

        /// <summary>
        /// Returns every record of the given mainPage, duplicates included, in source order.
        /// </summary>
        public static List<MobiRecord> processNameTwoRows(string mainPage)
        {

            List<MobiRecord> allList = MainPage.GetMobiRecords();
            List<MobiRecord> newList = new List<MobiRecord>();

            foreach (MobiRecord record in allList)
            {
                if (record.mainPage.Equals(mainPage))
                {
                    newList.Add(record);
                }

            }


            return newList;
        }

        /// <summary>
        /// Assource List of Nmae
        /// </summary>
        /// <param name="mainPage"></param>
        /// <returns></returns>
        public static List<MobiRecord> processName(string mainPage,string subject,string category)
        {

            List<MobiRecord> allList = MainPage.GetMobiRecords();
            List<MobiRecord> newList = new List<MobiRecord>();

            List<String> nameList = new List<string>();

            foreach (MobiRecord record in allList)
            {
                string name = record.name;

                if (!(nameList.Contains(name)))
                {
                    // A name is marked as seen only when all three filters match, so the same name
                    // under another subject or category does not hide a later match.
                    if (record.subject.Equals(subject) && record.mainPage.Equals(mainPage) && record.category.Equals(category))
                    {
                        nameList.Add(name);
                        newList.Add(record);
                    }
                }
            }


            return newList;
        }

        /// <summary>
        /// Assource List of Nmae
        /// </summary>
        /// <param name="mainPage"></param>
        /// <returns></returns>
        public static List<MobiRecord> processName(string mainPage, string category)
        {

            // Same first-per-name selection as the three-argument overload, but subject is not
            // checked.
            List<MobiRecord> allList = MainPage.GetMobiRecords();
            List<MobiRecord> newList = new List<MobiRecord>();

            List<String> nameList = new List<string>();

            foreach (MobiRecord record in allList)
            {
                string name = record.name;

                if (!(nameList.Contains(name)))
                {
                    if (record.mainPage.Equals(mainPage) && record.category.Equals(category))
                    {
                        nameList.Add(name);
                        newList.Add(record);
                    }
                }
            }


            return newList;
        }

        /// <summary>
        /// Assource List of Category
        /// </summary>
        /// <param name="mainPage"></param>
        /// <returns></returns>
        public static List<MobiRecord> processCategory(string mainPage,string subject)
        {

            // Subject uses the size of this result to decide whether to skip the Category page. A
            // single result means the subject has only one category.
            List<MobiRecord> allList = MainPage.GetMobiRecords();
            List<MobiRecord> newList = new List<MobiRecord>();

            List<String> categoryList = new List<string>();
            foreach (MobiRecord record in allList)
            {
                string category = record.category;

                if (!(categoryList.Contains(category)))
                {
                    if (record.subject.Equals(subject) && record.mainPage.Equals(mainPage))
                    {
                        categoryList.Add(category);
                        newList.Add(record);
                    }
                }
            }


            return newList;
        }

        /// <summary>
        /// Assource List of Category
        /// </summary>
        /// <param name="mainPage"></param>
        /// <returns></returns>
        public static List<MobiRecord> processCategory(string mainPage)
        {

            // Same first-per-category selection, without the subject filter.
            List<MobiRecord> allList = MainPage.GetMobiRecords();
            List<MobiRecord> newList = new List<MobiRecord>();

            List<String> categoryList = new List<string>();
            foreach (MobiRecord record in allList)
            {
                string category = record.category;

                if (!(categoryList.Contains(category)))
                {
                    if (record.mainPage.Equals(mainPage))
                    {
                        categoryList.Add(category);
                        newList.Add(record);
                    }
                }
            }


            return newList;
        }
    }
}
