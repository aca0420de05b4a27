/*
 * A serializable ghost run: Count records in Data, plus Time, the run length in seconds that
 * GhostPlayer uses to estimate record indices.
 */
using System;

namespace CyroRex
{
	[Serializable]
	public class GhostRecordsTable
	{
		public int Count { get; set; }

		public GhostRecord[] Data { get; set; }
		
		
		public float Time { get; set; }

		public GhostRecordsTable()
		{ }//Для сериализации необходим пустой конструктор!
		
		public GhostRecordsTable(int _count, GhostRecord[] _data) : this(_count, _data, 0)
		{}
		
		/// <summary>
		/// Copies the first _count entries, so _data must hold at least that many.
		/// </summary>
		public GhostRecordsTable(int _count, GhostRecord[] _data, float _time)
		{
			Count = _count;
			Data = new GhostRecord[Count];
			Time = _time;
			for (int i = 0; i < Count; ++i)
				Data[i] = _data[i];
		}
	}
}
