/// <summary>
/// How snd_mngr lays out the sound memory and numbers the driver ports: per port its fixed
/// region (size, address, direction), whether it uses a sequence and/or effect port, and the
/// order in which ports get their regions.
/// </summary>
public class sndSettingInfo
{
	public class PortSetting
	{
		public int m_mem_dir;
		public int m_FixBdSize;
		public int m_FixBdAdr;
		public int m_BindBdSize;
		public int m_CommonMemPort = -1;
		public bool m_disable;
		public bool m_use_sq_port;
		public bool m_use_ex_port;
		public bool m_rev_core0;
		public bool m_rev_core1;
		public int ex_port_no = -1;
		public int sq_port_no = -1;
	}

	public const int PORT_NUM = (int)SND_PORT.MAX;

	public int m_BD_align;
	public bool m_AutoPortInfo;
	public PortSetting[] m_Port = new PortSetting[PORT_NUM];
	public int[] m_PortPrio = new int[PORT_NUM];

	public sndSettingInfo()
	{
		Init();
	}

	/// <summary>
	/// Every port back to its defaults, the priority in port order.
	/// </summary>
	public void Init()
	{
		m_BD_align = 64;
		m_AutoPortInfo = false;
		for (int i = 0; i < PORT_NUM; i++)
		{
			m_Port[i] = new PortSetting();
			m_PortPrio[i] = i;
		}
	}
}
