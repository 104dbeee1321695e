// Stand-in for the remote converter service, which can't be had here: it keeps the uploaded files
// in a folder of its own and does the real work with Ghostscript (gs, Debian's ghostscript).
// Each call answers a file name as a JSON string; an unknown name or a failed conversion answers an
// error status. Start it on this machine with --urls, e.g. --urls http://127.0.0.1:5080.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;

var app = WebApplication.CreateBuilder(args).Build();
var storage = Directory.CreateTempSubdirectory("converter").FullName;
var devices = new Dictionary<string, string> { ["png"] = "png16m", ["jpg"] = "jpeg", ["tiff"] = "tiff24nc", ["bmp"] = "bmp16m", ["txt"] = "txtwrite" };

string StoredPath(string fileName) => Path.Combine(storage, Path.GetFileName(fileName));

IResult Ghostscript(string fileName, string device, string extension)
{
    var input = StoredPath(fileName);
    if (!File.Exists(input))
    {
        return Results.NotFound();
    }
    var output = Path.GetFileNameWithoutExtension(input) + "-" + device + extension;
    var gs = new ProcessStartInfo("gs") { ArgumentList = { "-q", "-dNOPAUSE", "-dBATCH", "-dSAFER", "-sDEVICE=" + device, "-sOutputFile=" + StoredPath(output) } };
    if (device == "pdfwrite")
    {
        gs.ArgumentList.Add("-dPDFSETTINGS=/ebook");
    }
    else if (extension != ".tiff" && extension != ".txt")
    {
        // An image file holds one page: the first.
        gs.ArgumentList.Add("-dLastPage=1");
    }
    gs.ArgumentList.Add(input);
    using var process = Process.Start(gs);
    process.WaitForExit();
    return process.ExitCode == 0 && File.Exists(StoredPath(output)) ? Results.Json(output) : Results.Problem("conversion failed");
}

app.MapPost("/Micro/UploadFile", async (HttpRequest request) =>
{
    var file = (await request.ReadFormAsync()).Files[0];
    var name = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
    using (var stream = File.Create(StoredPath(name)))
    {
        await file.CopyToAsync(stream);
    }
    return Results.Json(name);
});

app.MapGet("/Micro/CompressPdf", (string fileName) => Ghostscript(fileName, "pdfwrite", ".pdf"));

app.MapGet("/Micro/ConvertFile", (string fileName, string outputType) =>
{
    var extension = outputType.TrimStart('.').ToLowerInvariant();
    return devices.TryGetValue(extension, out var device) ? Ghostscript(fileName, device, "." + extension) : Results.BadRequest("no conversion to " + outputType);
});

app.MapGet("/Micro/DownloadFile", (string fileName) =>
{
    var path = StoredPath(fileName);
    if (!File.Exists(path))
    {
        return Results.NotFound();
    }
    new FileExtensionContentTypeProvider().TryGetContentType(path, out var contentType);
    return Results.File(path, contentType ?? "application/octet-stream");
});

app.Run();
