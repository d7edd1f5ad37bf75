using System;
using UnityEngine;
using System.Xml.Serialization;

public static class StringExtensions {
    public static string UnescapeXML(this string s) {
        if (string.IsNullOrEmpty(s)) {
            return s;
        }
        string ret = s;
        ret = ret.Replace("&apos;", "'");
        ret = ret.Replace("&quot;", "\"");
        ret = ret.Replace("&gt;", ">");
        ret = ret.Replace("&lt;", "<");
        // &amp; is replaced last so an escaped entity like "&amp;lt;" becomes "&lt;", not "<".
        ret = ret.Replace("&amp;", "&");
        return ret;
    }	
}
