using System;


namespace DradaLor.Updating
{
	/// <summary>
	/// Аргументы события успешного завершения скачивания обновлений
	/// </summary>
	public class UpdateDownloadedEventArgs : EventArgs
	{
		/// <summary>
		/// Путь к директории, в которую распакованы файлы обновления
		/// </summary>
        public string InstallDirectoryPath { get; private set; }


        /// <summary>
        /// Конструктор
        /// </summary>
		public UpdateDownloadedEventArgs(string installDirectoryPath)
		{
            // The path is kept as passed; handlers read the unpacked update files from this
            // directory.
            InstallDirectoryPath = installDirectoryPath;
		}
        
	}
}
