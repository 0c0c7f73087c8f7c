using System;

namespace V24NET
{
	//one event for the user, queued by the port's threads and run by Port.DoEvent
	internal class CallbackWrapper
	{
		private Port m_port;
		public bool DoOnRead = false;
		public bool DoOnWritten = false;
		public bool DoOnCTS = false;
		public bool DoOnDSR = false;
		public bool DoOnDCD = false;
		public bool DoOnRI = false;
		public bool DoOnForceClose = false;
		public string StringData = null;
		public int IntData = 0;
		public bool BoolData = false;

		public CallbackWrapper(Port port)
		{
			m_port = port;
		}

		//runs on the Parent's thread through Invoke
		public void ChangeToMainThread(object sender, EventArgs e)
		{
			m_port.DoEvent(this);
		}
	}
}
