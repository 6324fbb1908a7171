/*
 * StoreKit transaction error codes stored as int. SKErrorNone is 8, the last code, not 0.
 */
using UnityEngine;

public enum IOSTransactionErrorCode: int{
	
	SKErrorUnknown 								= 0,
	SKErrorClientInvalid 						= 1,
	SKErrorPaymentCancelled 					= 2,
	SKErrorPaymentInvalid 						= 3,
	SKErrorPaymentNotAllowed 					= 4,
	SKErrorStoreProductNotAvailable 			= 5,
	SKErrorPaymentNoPurchasesToRestore 			= 6,
	SKErrorPaymentServiceNotInitialized 		= 7,
	SKErrorNone 								= 8
}
