/*
 * Contract for stored models: each carries an integer Timestamp that callers can both read and
 * write.
 */
using UnityEngine;

public interface IDBModel
{
	int Timestamp { get; set; }
}
