using UnityEngine;

public class CCommon : NormalCustomerClass
{
    // Use this for initialization
    public override void Start ()
    {
        // Only the shared customer setup runs; this type adds no behaviour of its own.
        basicStart();
    }
    
    // Update is called once per frame
    void Update ()
    {

    }   
}
