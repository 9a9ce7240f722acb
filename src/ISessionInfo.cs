/*
 * Exposes read-only coin and score totals for the current session.
 */
using UnityEngine;

public interface ISessionInfo{
	int SessionCoins { get; }
	int SessionScore { get; }
}
