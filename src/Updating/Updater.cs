/*
 * Checks an XML manifest on the update server for a newer distribution, then downloads and unpacks
 * it. CheckAsync fetches and deserializes the manifest and picks the highest version above both
 * the current version and the one the user declined. DownloadAsync resolves that distribution's
 * URL against the manifest URL, saves the archive in the temp folder and extracts it. Each method
 * catches errors in its work, logs them, raises its failure event and returns null. On success it
 * raises its completion event after the work finishes.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Serialization;
using NLog;

namespace DradaLor.Updating
{
    /// <summary>
    /// Проверка обновлений по манифесту на сервере обновлений и скачивание дистрибутива
    /// </summary>
    public class Updater
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly string manifestUrl;

        public event EventHandler<UpdateCheckingCompletedEventArgs> CheckingCompleted;

        public event EventHandler<UpdateErrorEventArgs> CheckingFailed;

        public event EventHandler<UpdateDownloadedEventArgs> Downloaded;

        public event EventHandler<UpdateErrorEventArgs> DownloadFailed;

        public Updater(string manifestUrl)
        {
            this.manifestUrl = manifestUrl;
        }

        /// <summary>
        /// Читает манифест и находит самый новый дистрибутив новее текущей версии и отклонённой пользователем
        /// </summary>
        /// <returns>Дистрибутив обновления или null</returns>
        public async Task<Distribution> CheckAsync(Version currentVersion, string lastVersionForUpdate)
        {
            Distribution distribution;
            try
            {
                // The blocking WebClient call runs on a thread-pool thread, so the awaiting
                // caller's thread stays free.
                var xml = await Task.Run(() =>
                {
                    using (var client = new WebClient())
                        return client.DownloadString(manifestUrl);
                });
                var manifest = (Entities.PkiClientManifest)new XmlSerializer(typeof(Entities.PkiClientManifest)).Deserialize(new StringReader(xml));
                Version refused;
                // For example, current 1.2 with declined "1.5" gives a minimum of 1.5, so 1.6 is
                // offered and 1.5 is not. An unparsable or older declined value falls back to the
                // current version.
                var minVersion = Version.TryParse(lastVersionForUpdate, out refused) && refused > currentVersion ? refused : currentVersion;
                // A manifest without distributions yields null, which means no update rather than
                // an error.
                distribution = manifest.Distributions?.Distribution?
                    .Where(d => d.Version > minVersion)
                    .OrderByDescending(d => d.Version)
                    .FirstOrDefault();
                logger.Info(distribution == null ? "Обновлений нет" : $"Доступно обновление {distribution.Version}");
            }
            catch (Exception e)
            {
                logger.Error(e, "Не удалось проверить обновления");
                CheckingFailed?.Invoke(this, new UpdateErrorEventArgs(e));
                return null;
            }
            // This event also fires when no update was found, with a null distribution.
            CheckingCompleted?.Invoke(this, new UpdateCheckingCompletedEventArgs(distribution));
            return distribution;
        }

        /// <summary>
        /// Скачивает дистрибутив во временный каталог и распаковывает его
        /// </summary>
        /// <returns>Каталог с файлами обновления или null</returns>
        public async Task<string> DownloadAsync(Distribution distribution)
        {
            string directory;
            try
            {
                // A relative Url resolves against the manifest's location; an absolute one is used
                // as is.
                var uri = new Uri(new Uri(manifestUrl), distribution.Url);
                // The folder name depends only on the version, so downloading the same version
                // again reuses this path.
                directory = Path.Combine(Path.GetTempPath(), "DradaLor-" + distribution.Version);
                // The archive sits beside the folder, named as the folder path plus the URL's
                // extension, for example "DradaLor-2.1.zip".
                var file = directory + Path.GetExtension(uri.AbsolutePath);
                await Task.Run(() =>
                {
                    using (var client = new WebClient())
                        client.DownloadFile(uri, file);
                });
                // ExtractToDirectory fails when a file it would write already exists, so leftovers
                // from an earlier download are removed first.
                if (Directory.Exists(directory))
                    Directory.Delete(directory, true);
                ZipFile.ExtractToDirectory(file, directory);
                File.Delete(file);
                logger.Info($"Обновление {distribution.Version} скачано в {directory}");
            }
            catch (Exception e)
            {
                logger.Error(e, "Не удалось скачать обновление");
                DownloadFailed?.Invoke(this, new UpdateErrorEventArgs(e));
                return null;
            }
            Downloaded?.Invoke(this, new UpdateDownloadedEventArgs(directory));
            return directory;
        }
    }
}
