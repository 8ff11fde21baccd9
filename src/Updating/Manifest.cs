/*
 * XML-serializable types describe an update manifest: a PkiClientManifest holds a Distributions
 * element, which lists Distribution entries, each with a version and a URL. Two event-argument
 * classes report the results of asynchronous download and update operations.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System;

namespace DradaLor.Updating
{
    [XmlRoot]
    public class Distribution
    {
        [XmlAttribute("Version")]
        public string VersionRawString
        {
            get {
                return _versionRawString;
            }
            set {
                _versionRawString = value;
                // Parsing happens in the setter, so deserializing an entry also fills Version;
                // "1.2.3" becomes major 1, minor 2, build 3, and a malformed string throws.
                Version = Version.Parse(_versionRawString);
            }
        }
        private string _versionRawString;
        
        [XmlAttribute]
        public string Url { get; set; }

        /// <summary>
        /// Only the raw string is written to XML, so the parsed value is not stored twice.
        /// </summary>
        [XmlIgnore]
        public Version Version { get; private set; }
    }

    [XmlRoot]
    public class Distributions
    {
        /// <summary>
        /// Each entry is a repeated Distribution child directly under Distributions, with no extra
        /// wrapping element.
        /// </summary>
        [XmlElement]
        public List<Distribution> Distribution
        {
            get;
            set;
        }
    }

    [XmlRoot]
    public class PkiClientManifest
    {
        [XmlElement]
        public Distributions Distributions
        {
            get;
            set;
        }
    }

    public class DownloadUpdateEventArgs : AsyncCompletedEventArgs
    {
        public DownloadUpdateEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
        }
        public string DirectoryWithFiles { get; set; }
    }
    public class UpdateEventArgs : AsyncCompletedEventArgs
    {
        public UpdateEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
        }
        public Version NewVersion { get; set; }
        
    }
}
