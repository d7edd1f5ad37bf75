using UnityEngine;
using SimpleJSON;

using System.Xml.Serialization;

public partial class HelperClass:MonoBehaviour
{
    
}
