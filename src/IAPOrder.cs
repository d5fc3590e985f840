/*
 * Lets an implementer receive a purchase's integer result code.
 */
using UnityEngine;

// Handle callback when purchase is succeeded.
public interface IAPOrder
{
	void ReceiveResult(int resultCode);
}
