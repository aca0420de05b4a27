// Stand-in for the game's ghost upload server (FileUpload.php): stores each uploaded file and form field in a folder.
// Run: dotnet run --project stubs/UploadServer -- --urls http://127.0.0.1:PORT --store DIR
// The game reaches it through http_proxy=http://127.0.0.1:PORT (its URL stays http://upload.example/FileUpload.php).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

WebApplication app = WebApplication.Create(args);
string store = Path.GetFullPath(app.Configuration["store"] ?? "uploads");
Directory.CreateDirectory(store);

app.MapPost("/FileUpload.php", async (HttpRequest request) =>
{
	if(!request.HasFormContentType)
	{
		return Results.Text("expected a form\n", statusCode: 400);
	}
	IFormCollection form = await request.ReadFormAsync();
	List<string> stored = new List<string>();
	foreach(IFormFile file in form.Files)
	{
		string name = SafeName(file.FileName, file.Name);
		using(FileStream output = File.Create(Path.Combine(store, name)))
		{
			await file.CopyToAsync(output);
		}
		stored.Add(name + " (" + file.Length + " bytes)");
	}
	foreach(KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> field in form)
	{
		if(field.Key == "fileName" && form.ContainsKey("data"))
		{
			continue;
		}
		string name = field.Key == "data" ? SafeName(form["fileName"], "data.txt") : SafeName(field.Key + ".txt", "field.txt");
		await File.WriteAllTextAsync(Path.Combine(store, name), field.Value.ToString());
		stored.Add(name);
	}
	return stored.Count == 0 ? Results.Text("nothing to store\n", statusCode: 400) : Results.Text("stored: " + string.Join(", ", stored) + "\n");
});

app.Run();

static string SafeName(string name, string fallback)
{
	char[] bad = Path.GetInvalidFileNameChars().Concat(new[] { '\\', ':' }).ToArray();
	string safe = new string((name ?? string.Empty).Select(c => Array.IndexOf(bad, c) >= 0 ? '_' : c).ToArray()).Trim();
	return safe == string.Empty || safe == "." || safe == ".." ? fallback : safe;
}
