/*
 * Gives each test a kiosk started by the constructor, plus helpers that drive it. Tap runs lines
 * through Host and reads back the screen, Find gets a component from the first object in
 * Player.objects with a given name, and Printed captures console output. Mp4 and Serve build fake
 * downloads and serve them over local HTTP. The constructor sets static state on MenuManager and
 * Application before calling Host.Start, and the assembly attribute stops tests from running in
 * parallel while they share that state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the kiosk as the example does, on "Menu" on a 2048x1536 screen, online, with a persistentDataPath of its own.
public abstract class Kiosk
{
    /// <summary>
    /// Screen lines print colours in this text form, so tests match them as plain strings.
    /// </summary>
    protected const string Red = "RGBA(0.863, 0.000, 0.000, 1.000)", Grey = "RGBA(0.600, 0.600, 0.600, 1.000)";

    protected Kiosk()
    {
        MenuManager.Configurator = false;
        MenuManager.menuLayout = 0;
        // Each kiosk gets a new temporary folder, so files written by one test are not seen by
        // another.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("kiosk").FullName;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Host.Start comes last, so the kiosk starts with the settings above already in place.
        Host.Start(2048, 1536, null);
    }

    // Taps as the example does and returns what the screen then shows.
    protected static List<string> Tap(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
        return Host.Screen();
    }

    /// <summary>
    /// First throws when no object has the name.
    /// </summary>
    protected static T Find<T>(string name) => Player.objects.First(o => o.name == name).GetComponent<T>();

    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        // The finally restores the console even when the action throws, so later output does not
        // go into this writer.
        try { action(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    // An MP4 file that holds only its length.
    protected static byte[] Mp4(int seconds)
    {
        // Reversing the bytes gives big-endian order on a little-endian machine; for example, 1000
        // gives 00 00 03 E8.
        static byte[] Int(int value) => BitConverter.GetBytes(value).Reverse().ToArray();
        // A box is a 4-byte size that counts its own 8-byte header, then the type letters, then
        // the content; for example, mvhd content is 12+4+4+80 = 100 bytes, so its size is 108.
        static byte[] Box(string type, params byte[][] content) =>
            Int(content.Sum(c => c.Length) + 8).Concat(type.Select(c => (byte)c)).Concat(content.SelectMany(c => c)).ToArray();
        // The mvhd timescale is 1000 units per second, so the duration is seconds times 1000; for
        // example, 90 seconds is stored as 90000.
        return Box("ftyp", "isom".Select(c => (byte)c).ToArray(), Int(0)).Concat(Box("moov", Box("mvhd", new byte[12], Int(1000), Int(seconds * 1000), new byte[80]))).ToArray();
    }

    // Serves the files from 127.0.0.1 on a free port; any other path is 404 Not Found.
    protected static HttpListener Serve(Dictionary<string, byte[]> files)
    {
        // Binding to port 0 lets the system pick a free port, which is read back and then released
        // for HttpListener.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // Requests are answered one at a time in the background while the listener is listening.
        Task.Run(async () =>
        {
            while (server.IsListening)
            {
                HttpListenerContext context = await server.GetContextAsync();
                // Lookup uses the URL path, which starts with a slash, so keys in files must too,
                // as in "/video.mp4".
                if (!files.TryGetValue(context.Request.Url.AbsolutePath, out byte[] body))
                    (context.Response.StatusCode, body) = (404, "Not Found"u8.ToArray());
                // The length is set before the body is written, for both found files and the 404
                // text.
                context.Response.ContentLength64 = body.Length;
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        });
        return server;
    }
}
