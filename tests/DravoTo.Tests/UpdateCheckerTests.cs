using DravoTo.Models;
using DravoTo.Stubs;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xunit;

namespace DravoTo.Tests
{
	/// <summary>
	/// UpdateChecker as the program builds it (the embedded literal resources, the log4net logger),
	/// pointed at the update server stand-in on 127.0.0.1.
	/// </summary>
	public class UpdateCheckerTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "UpdateCheckerTests_" + Guid.NewGuid().ToString("N"));
		private readonly string documentPath;

		public UpdateCheckerTests()
		{
			Directory.CreateDirectory(this.folder);
			this.documentPath = Path.Combine(this.folder, "update.json");
			File.WriteAllText(this.documentPath, "{\"keymapTool\":{\"windows\":\"2.3.4\"},\"firmware\":{\"TYPE-A\":\"1.5\",\"TYPE-B\":\"3.0\"}}");
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		private static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private static UpdateChecker CreateChecker(string url, string typeNumber)
		{
			var literalResources = new LiteralResourcesLoader();
			literalResources.UpdateCheckUrl = url;
			// KeyboardData cannot be constructed under Mono (its PropertyData holds a WPF Visibility).
			var keyboardData = (KeyboardData)FormatterServices.GetUninitializedObject(typeof(KeyboardData));
			keyboardData.TypeNumber = typeNumber;
			return new UpdateChecker(new Logger(), literalResources, keyboardData);
		}

		[Fact]
		public async Task LatestVersionsAreReadFromTheServedDocument()
		{
			using (var server = new UpdateServerStandIn(FreePort(), this.documentPath))
			{
				var checker = CreateChecker(server.Url, "TYPE-B");
				Assert.Equal(UpdateCheckingResult.Success, await checker.GetLatestVersion());
				Assert.Equal("2.3.4", checker.LatestToolVersion);
				Assert.Equal("3.0", checker.LatestFirmVersion);

				// A keyboard type the document does not list has no latest firmware.
				var unlisted = CreateChecker(server.Url, "TYPE-C");
				Assert.Equal(UpdateCheckingResult.Success, await unlisted.GetLatestVersion());
				Assert.Equal("", unlisted.LatestFirmVersion);
			}
		}

		[Fact]
		public async Task NoAnswerGivesInternetError()
		{
			using (var server = new UpdateServerStandIn(FreePort(), this.documentPath))
			{
				var checker = CreateChecker(server.Url, "TYPE-A");
				server.Stop();
				Assert.Equal(UpdateCheckingResult.InternetError, await checker.GetLatestVersion());
				// The same through a given proxy that does not answer.
				Assert.Equal(UpdateCheckingResult.InternetError, await checker.GetLatestVersion("http://127.0.0.1:" + FreePort() + "/", "user", "password"));
			}
		}
	}
}
