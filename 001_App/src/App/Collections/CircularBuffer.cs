using System;
using System.Collections.Generic;
using System.Threading;

namespace App.Collections
{
	/// <summary>
	/// Items live in count slots starting at head and wrap past the end. When full, the buffer
	/// grows by 16 slots and is unrolled so head is 0 again.
	/// </summary>
	public class CircularBuffer<T>
	{
		// Pas d'agrandissement
		private const int GrowthStep = 16;

		// Contient la liste d'export
		private T[] items;

		// Empeche les accès en même temps.
		private readonly ReaderWriterLockSlim rwLock;

		// Compte les éléments présents
		private int count;

		// La première position chargeable
		private int head;

		// Récupérer le nombre d'éléments
		public int Count
		{
			get
			{
				rwLock.EnterReadLock ();
				int value = count;
				rwLock.ExitReadLock ();

				return value;
			}
		}

		// Récupérer capacité absolu
		public int Capacity
		{
			get
			{
				rwLock.EnterReadLock ();
				int value = items.Length;
				rwLock.ExitReadLock ();

				return value;
			}
		}

		// Réservé
		public CircularBuffer(int capacity)
		{
			rwLock = new ReaderWriterLockSlim ();
			items = new T[capacity];
		}

		// Ajouter
		public void Enqueue(T item)
		{
			rwLock.EnterWriteLock ();
			try
			{
				// Place réservé plein
				if (count == items.Length)
				{
					// Augment
					this.Grow (items.Length + GrowthStep);
				}

				// Récupérer index premier disponible
				int index = (head + count) % items.Length;

				items[index] = item;

				// Elément ajouter
				count++;
			}
			finally
			{
				rwLock.ExitWriteLock ();
			}
		}

		// Ajouter au début
		public void Push(T item)
		{
			rwLock.EnterWriteLock ();
			try
			{
				// Place réservé plein
				if (count >= items.Length)
				{
					// Augment
					this.Grow (items.Length + GrowthStep);
				}

				// Décalage
				head--;
				if (head < 0)
				{
					// Stepping back from slot 0 wraps to the last slot. After a grow from 16 to
					// 32, head is 0, so a front push lands in slot 31.
					head = items.Length - 1;
				}

				// Met là au départ
				items[head] = item;

				// Elément ajouter
				count++;
			}
			finally
			{
				rwLock.ExitWriteLock ();
			}
		}

		// Protégé
		private void Grow(int capacity)
		{
			// Aucun élément
			if (count == 0)
			{
				// Initialiser
				items = new T[capacity];
				// With nothing to copy, the new array is used as is and the order restarts at slot
				// 0.
				head = 0;

				return;
			}

			// Créer nouvelle ref
			T[] resized = new T[capacity];

			// Si on ne dépasse pas à la fin
			if ((head + count - 1) < items.Length)
			{
				// Copier sur nouvelle ref
				System.Array.Copy (items, head, resized, 0, count);
			}
			// Sinon il faut traiter le niveau superieur
			// puis aller récupérer le début au niveau inférieur.
			else
			{
				// Reprendre la fin
				System.Array.Copy (items, head, resized, 0, items.Length - head);

				// Reprendre le début
				System.Array.Copy (items, 0, resized, items.Length - head, count - (items.Length - head));
			}

			// Nouvelle ref
			items = resized;
			// Remise au départ
			head = 0;
		}

		// Retirer le premier élément
		public bool TryDequeue(out T item)
		{
			// Optimisation
			if (count == 0)
			{
				item = default(T);

				return false;
			}

			// The check above runs before the lock is taken, so count is read again under it.
			rwLock.EnterWriteLock ();
			try
			{
				// Aucun élément
				if (count == 0)
				{
					item = default(T);

					return false;
				}

				// Copier position avant sa suppression
				item = items[head];
				// Retirer l'élément
				items[head] = default(T);
				// Rebouclage, décaler dans la boucle
				head = (head + 1) % items.Length;

				// Un élément retiré
				count--;

				// Opération réussi correctement
				return true;
			}
			catch
			{
				// Any exception while removing is reported as false with a default item rather
				// than thrown.
				item = default(T);

				return false;
			}
			finally
			{
				rwLock.ExitWriteLock ();
			}
		}

		// Récupérer tout les éléments dans une autre liste
		public int DrainTo(IList<T> target)
		{
			// Optimisation
			if (count == 0)
			{
				return 0;
			}

			rwLock.EnterWriteLock ();
			try
			{
				// Captured before the loop brings count down to zero.
				int drained = count;

				while (count > 0)
				{
					// Copier
					T item = items[head];

					// If Add throws, that item and the ones after it stay in the buffer. The ones
					// before are already removed.
					target.Add (item);

					// Retirer l'élément
					items[head] = default(T);

					// Rebouclage, décaler dans la boucle
					head = (head + 1) % items.Length;

					// Un élément retiré
					count--;
				}

				return drained;
			}
			finally
			{
				rwLock.ExitWriteLock ();
			}
		}

		// Récupérer sans retirer
		public T PeekAt(int offset)
		{
			T result;

			if (count == 0)
			{
				result = default(T);

				return result;
			}

			rwLock.EnterReadLock ();
			try
			{
				// Aucun élément
				if (count == 0)
				{
					result = default(T);

					return result;
				}

				// Offset counts from head and wraps. Head 14, length 16, offset 3 gives slot 1.
				return result = items[(head + offset) % items.Length];
			}
			finally
			{
				rwLock.ExitReadLock ();
			}
		}

		// Vérifier la présence d'un élément
		public bool Contains(T item)
		{
			rwLock.EnterReadLock ();
			try
			{
				// Place à lire
				int index = head;

				// Décaler toutes les places
				for (int i = 0; i < count; i++, index = (index + 1) % items.Length)
				{
					// Null slots match only a null item, so Equals is never called on null.
					if (items[index] == null)
					{
						if (item == null)
						{
							return true;
						}

						continue;
					}

					// Vérif valeur trouver
					if (items[index].Equals (item))
					{
						return true;
					}
				}

				// Rien trouver
				return false;
			}
			finally
			{
				rwLock.ExitReadLock ();
			}
		}

		// Récupérer débuter depuis l'élément initial
		public T[] ToArray()
		{
			rwLock.EnterReadLock ();
			try
			{
				T[] result = new T[count];
				// Récupérer position d'entrée
				int index = head;

				for (int i = 0; i < count; i++)
				{
					result[i] = items[index++];

					// Ravoir le premier
					if (index >= items.Length)
					{
						index = 0;
					}
				}

				return result;
			}
			finally
			{
				rwLock.ExitReadLock ();
			}
		}

		// Réinitialiser
		public void Clear()
		{
			// Every slot is reset, not just the live ones, so no old references stay in the array.
			rwLock.EnterWriteLock ();
			try
			{
				// Empècher l'accès aux éléments
				for (int i = 0; i < items.Length; i++)
				{
					// Annuler
					items[i] = default(T);
				}

				// Réinitialiser position départ de sortie
				head = 0;
				// Réinitialiser le compte des éléments
				count = 0;
			}
			finally
			{
				rwLock.ExitWriteLock ();
			}
		}
	}
}
