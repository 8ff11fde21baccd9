using System;
using DradaLor.Updating.Entities;


namespace DradaLor.Updating
{
	/// <summary>
	/// Аргументы события успешного завершения проверки обновлений
	/// </summary>
	public class UpdateCheckingCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// Новый дистрибутив обновления (null, если обновлений нет)
		/// </summary>
		public Distribution UpdatesDistribution{ get; private set; }


        /// <summary>
        /// Конструктор
        /// </summary>
        public UpdateCheckingCompletedEventArgs(Distribution updatesDistribution)
		{
            // Null is stored as given and means no update was found, so handlers must check it
            // before use.
            UpdatesDistribution = updatesDistribution;
		}
	}
}
