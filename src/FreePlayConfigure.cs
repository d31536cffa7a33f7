/*
 * A serializable row pairing a tankID with freePlay and contentID strings.
 */
using System;

[Serializable]
public class FreePlayConfigure
{
    public string tankID;
    public string freePlay;
    public string contentID;
}
