/*
 * Steps through the idle instances of a PrefabPool: walks the pool's own list in order, so a
 * foreach over a pool sees the instances waiting to be handed out.
 */
using System.Collections;
using System.Collections.Generic;

public class PrefabPoolEnumerator<T> : IEnumerator<T> {
	private List<T> list;
	private int index = -1;

	public PrefabPoolEnumerator(List<T> list) {
		this.list = list;
	}

	public T Current {
		get { return list[index]; }
	}

	object IEnumerator.Current {
		get { return Current; }
	}

	public bool MoveNext() {
		index++;
		return index < list.Count;
	}

	public void Reset() {
		index = -1;
	}

	public void Dispose() {
	}
}
