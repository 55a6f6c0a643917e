using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Melvato.Platform.Droid.Connection
{
	/// <summary>
	/// Stream over the Terminal I/O (TIO) service of a BLE device. The device grants credits over
	/// its credit characteristic (indications); each packet of at most 20 bytes written to its data
	/// characteristic uses one, and writing waits while none is left. This side grants the device
	/// credits in turn over the other credit characteristic and grants new ones as its packets
	/// arrive. Reading waits for data and gives 0 once the stream is closed.
	/// </summary>
	public class TerminalIOStream : Stream
	{
		private const int MAX_PACKET = 20;
		private const byte INITIAL_CREDITS = 64;
		private const int REGRANT_CREDITS = 32;

		private readonly CancellationToken m_token;
		private readonly ICharacteristic m_creditTx;
		private readonly ICharacteristic m_dataTx;
		private readonly ICharacteristic m_creditRx;
		private readonly ICharacteristic m_dataRx;

		private readonly object m_lock = new object();
		private readonly Queue<byte> m_received = new Queue<byte>();
		private readonly SemaphoreSlim m_dataSignal = new SemaphoreSlim(0);
		private readonly SemaphoreSlim m_creditSignal = new SemaphoreSlim(0);
		private int m_sendCredits;
		private int m_packetsSinceGrant;
		private bool m_closed;

		/// <param name="creditTx">credits granted by the device</param>
		/// <param name="dataTx">data sent by the device</param>
		/// <param name="creditRx">credits granted to the device</param>
		/// <param name="dataRx">data sent to the device</param>
		public TerminalIOStream(CancellationToken token, ICharacteristic creditTx, ICharacteristic dataTx, ICharacteristic creditRx, ICharacteristic dataRx)
		{
			m_token = token;
			m_creditTx = creditTx;
			m_dataTx = dataTx;
			m_creditRx = creditRx;
			m_dataRx = dataRx;
		}

		/// <summary>
		/// Subscribes to the device's credits and data, then grants the device its first credits.
		/// </summary>
		public async Task Open()
		{
			m_creditTx.ValueUpdated += CreditsReceived;
			m_dataTx.ValueUpdated += DataReceived;
			await m_creditTx.StartUpdatesAsync(m_token);
			await m_dataTx.StartUpdatesAsync(m_token);
			await m_creditRx.WriteAsync(new byte[] { INITIAL_CREDITS }, m_token);
		}

		private void CreditsReceived(object sender, CharacteristicUpdatedEventArgs e)
		{
			byte[] value = e.Characteristic.Value;
			if (value == null || value.Length == 0)
			{
				return;
			}
			lock (m_lock)
			{
				m_sendCredits += value[0];
			}
			m_creditSignal.Release();
		}

		private void DataReceived(object sender, CharacteristicUpdatedEventArgs e)
		{
			byte[] value = e.Characteristic.Value;
			if (value == null || value.Length == 0)
			{
				return;
			}
			bool grant = false;
			lock (m_lock)
			{
				foreach (byte b in value)
				{
					m_received.Enqueue(b);
				}
				m_packetsSinceGrant++;
				if (m_packetsSinceGrant >= REGRANT_CREDITS)
				{
					m_packetsSinceGrant -= REGRANT_CREDITS;
					grant = true;
				}
			}
			m_dataSignal.Release();
			if (grant)
			{
				_ = m_creditRx.WriteAsync(new byte[] { REGRANT_CREDITS }, m_token);
			}
		}

		public override bool CanRead => true;
		public override bool CanWrite => true;
		public override bool CanSeek => false;

		public override long Length => throw new NotSupportedException();

		public override long Position
		{
			get => throw new NotSupportedException();
			set => throw new NotSupportedException();
		}

		public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

		public override void SetLength(long value) => throw new NotSupportedException();

		public override int Read(byte[] buffer, int offset, int count)
		{
			return ReadAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult();
		}

		public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
		{
			while (true)
			{
				lock (m_lock)
				{
					if (m_received.Count > 0)
					{
						int n = 0;
						while (n < count && m_received.Count > 0)
						{
							buffer[offset + n] = m_received.Dequeue();
							n++;
						}
						return n;
					}
					if (m_closed)
					{
						return 0;
					}
				}
				await m_dataSignal.WaitAsync(cancellationToken);
			}
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			WriteAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult();
		}

		public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
		{
			for (int sent = 0; sent < count; sent += MAX_PACKET)
			{
				await TakeCredit(cancellationToken);
				byte[] packet = new byte[Math.Min(MAX_PACKET, count - sent)];
				Array.Copy(buffer, offset + sent, packet, 0, packet.Length);
				if (!await m_dataRx.WriteAsync(packet, cancellationToken))
				{
					throw new IOException("TIO data not written");
				}
			}
		}

		private async Task TakeCredit(CancellationToken cancellationToken)
		{
			while (true)
			{
				lock (m_lock)
				{
					if (m_closed)
					{
						throw new IOException("TIO stream closed");
					}
					if (m_sendCredits > 0)
					{
						m_sendCredits--;
						return;
					}
				}
				await m_creditSignal.WaitAsync(cancellationToken);
			}
		}

		/// <summary>
		/// Packets go out as they are written; nothing is held back.
		/// </summary>
		public override void Flush()
		{
		}

		/// <summary>
		/// Ends the subscriptions; waiting reads give 0 and waiting writes fail.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (m_lock)
				{
					if (m_closed)
					{
						return;
					}
					m_closed = true;
				}
				m_creditTx.ValueUpdated -= CreditsReceived;
				m_dataTx.ValueUpdated -= DataReceived;
				_ = m_creditTx.StopUpdatesAsync();
				_ = m_dataTx.StopUpdatesAsync();
				m_dataSignal.Release();
				m_creditSignal.Release();
			}
			base.Dispose(disposing);
		}
	}
}
