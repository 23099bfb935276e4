/*
 * Bounded history of elements kept as a doubly linked list. Push appends after the cursor and
 * drops the oldest node when Count reaches Capacity. Pop steps the cursor back, and Recover steps
 * it forward again over the nodes still linked.
 */
using System;

namespace Cydelor.DataStructures
{
	public class TimeBuffer<E>
	{
		public int Count { get; protected set; }
		public bool IsEmpty => Count == 0;
		public bool IsFull => Count == Capacity;
		public int Capacity { get; private set; }

		private TimeBufferNode<E> first;
		private TimeBufferNode<E> cursor;

		public TimeBuffer(int capacity)
		{
			this.Capacity = capacity;
		}

		public void Push(E element)
		{
			if (IsFull)
			{
				RemoveFirst();
			}

			var newNode = new TimeBufferNode<E>(element);

			// Count is tested before it is incremented, so an empty buffer, including one popped
			// down to nothing, restarts the list at newNode.
			if (Count++ == 0)
			{
				first = newNode;
			}
			else
			{
				// Linking after the cursor cuts off any popped nodes, so they can no longer be
				// recovered.
				cursor.next = newNode;
				newNode.previous = cursor;
			}

			cursor = newNode;
		}

		public E Pop()
		{
			if (IsEmpty)
			{
				throw new InvalidOperationException("The buffer is empty");
			}

			// The popped node stays linked so that Recover can return it later.
			E element = cursor.value;
			Count--;
			cursor = cursor.previous;
			return element;
		}

		public E Recover()
		{
			// A null cursor means everything was popped, so recovery starts again at first.
			var nextNode = cursor == null ? first : cursor.next;
			if (nextNode == null)
			{
				throw new InvalidOperationException("No elements to recover");
			}

			cursor = nextNode;
			Count++;
			return nextNode.value;
		}

		public void RemoveFirst()
		{
			first = first.next;
			if (first != null)
				this.first.previous = null;
			else
				this.cursor = null;

			Count--;
		}
	}

	/// <summary>
	/// Represents a node in <see cref="TimeBuffer{E}"/>
	/// </summary>
	/// <typeparam name="E">The type of element to buffer.</typeparam>
	class TimeBufferNode<E>
	{
		public E value;
		public TimeBufferNode<E> next;
		public TimeBufferNode<E> previous;

		public TimeBufferNode(E value)
		{
			this.value = value;
		}
	}
}
