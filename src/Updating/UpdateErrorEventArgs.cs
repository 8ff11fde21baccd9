using System;


namespace DradaLor.Updating
{
	/// <summary>
	/// Аргументы события ошибки
	/// </summary>
	public class UpdateErrorEventArgs : EventArgs
	{
		/// <summary>
		/// Произошедшая ошибка
		/// </summary>
        public Exception Error { get; private set; }


        /// <summary>
        /// Конструктор
        /// </summary>
		public UpdateErrorEventArgs(Exception error)
		{
            // Carries the exception as passed, so handlers see the original failure.
            Error = error;
		}
	}
}
