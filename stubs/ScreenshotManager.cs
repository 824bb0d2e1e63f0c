// Stand-in for the ScreenshotManager asset: SaveScreenshot writes a PNG of the screen's size into the
// album's folder under the data folder. There is no renderer, so the image is blank.
using System.IO.Compression;
using UnityEngine;

public static class ScreenshotManager
{
    public static void SaveScreenshot(string fileName, string albumName, string fileType)
    {
        var path = Path.Combine(Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, albumName)).FullName,
            $"{fileName}_{DateTime.Now:yyyyMMdd_HHmmss_fff}.{fileType}");
        using (var file = File.Create(path))
        {
            file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            header.Write(BigEndian(Screen.width)); header.Write(BigEndian(Screen.height));
            header.Write(new byte[] { 8, 2, 0, 0, 0 });
            Chunk(file, "IHDR", header.ToArray());
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
                for (var y = 0; y < Screen.height; y++) z.Write(new byte[1 + Screen.width * 3]);
            Chunk(file, "IDAT", pixels.ToArray());
            Chunk(file, "IEND", new byte[0]);
        }
        Debug.Log("Screenshot saved at: " + path);
        Player.Device("saved photo " + path);
    }

    static byte[] BigEndian(int value) => BitConverter.GetBytes(value).Reverse().ToArray();

    static void Chunk(Stream s, string type, byte[] data)
    {
        var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        uint crc = 0xFFFFFFFF;
        foreach (var b in body)
        {
            crc ^= b;
            for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        s.Write(BigEndian(data.Length));
        s.Write(body);
        s.Write(BigEndian((int)~crc));
    }
}
