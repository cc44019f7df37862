/*
 * Plain data for one letter: unlock thresholds, icon name and the three text parts.
 */
using UnityEngine;

public class MailItem
{
    public string icon;
    public WorldLevel minLevel = new WorldLevel(0, 0);
    public int minStoryboard = 0;
    public int minStars = 0;

    public string msgTo;
    public string msgBody;
    public string msgSignature;
}
