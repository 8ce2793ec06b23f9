/*
 * JSON data contract pairing an integer key with its content text.
 */
using System.Runtime.Serialization;

namespace MobiReader
{
    [DataContract]
    public class MobiContent
    {
        [DataMember]
        public int key { get; set; }

        [DataMember]
        public string content { get; set; }
    }
}
