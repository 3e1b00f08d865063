/*
 * Plain data holder describing one document in a search result list; it has no behaviour of its
 * own.
 */
using Common;
using System;
using System.IO;

namespace Common.Utility
{
    public class SearchResultDocuments
    {
        public string Name { get; set; }

        public string Extension { get; set; }

        public string Path { get; set; }

        public string Type { get; set; }

        public DateTime Date { get; set; }

        public string IdDocument { get; set; }
    }
}
