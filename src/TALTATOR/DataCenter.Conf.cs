namespace TALTATOR
{
	public static partial class DataCenter
	{
		private static DataConf m_conf;

		/// <summary>The configs, read from Resources once, on first use.</summary>
		public static DataConf Conf()
		{
			if (m_conf == null)
			{
				m_conf = new DataConf();
			}
			return m_conf;
		}
	}
}
