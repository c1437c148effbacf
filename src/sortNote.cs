using System.Collections.Generic;

/// <summary>
/// Orders notes by time, and at equal times the higher tone first, so a chord starts with its top
/// note.
/// </summary>
public class sortNote : IComparer<Note>
{
	public int Compare(Note a, Note b)
	{
		if (a.time != b.time)
			return a.time.CompareTo(b.time);
		return b.tone.CompareTo(a.tone);
	}
}
