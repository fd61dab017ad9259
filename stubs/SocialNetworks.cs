// Stand-in for the share plug-in: prints what it would share. Nothing reaches a network.
using System;

public static class SocialNetworks
{
    public static void ShareURL(string title, string url) => Console.WriteLine($"[share] {title}: {url}");
}
