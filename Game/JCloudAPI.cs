using System;
using UnityEngine;

public enum JCloudDocumentError
{
	/// <summary>
	/// Error codes start at zero with PluginError.
	/// </summary>
	PluginError = 0,			///< Unhandleable error occured in native code
	InvalidArguments,			///< User provided invalid arguments
	DocumentNotFound,			///< Document doesn't exist
	OverwriteError,				///< Error happened saving document
	NativeError,				///< Native error occured (on NSError callbacks)
	CloudUnavailable,			///< Cloud is unavailable
	InvalidVersionIdentifier,	///< Asked for an unexisting version
	InvalidVersionsHash,		///< Current versions hash don't match
	DownloadTimeout,			///< Document download during open file has timed out
	InvalidPlatform,			///< Invalid platform
}


public enum JCloudDocumentState
{
	/// <summary>
	/// Closed is 0, Opening is 1 and Normal is 2, which are bit values, but InConflict is 3 and
	/// EditingDisabled is 4, so the states cannot be combined as flags.
	/// </summary>
	JCloudDocumentStateClosed = 0,
	JCloudDocumentStateOpening = (1 << 0),
	JCloudDocumentStateNormal = (1 << 1),
	/// <summary>
	/// A value of 3 equals Opening combined with Normal, so compare states for equality instead of
	/// testing bits.
	/// </summary>
	JCloudDocumentStateInConflict = 3,
	JCloudDocumentStateEditingDisabled = 4
}

public enum JCloudDataChangeReason
{
	/// <summary>
	/// The reasons a key-value store changed outside the game.
	/// </summary>
	JCloudDataServerChange = 0,
	JCloudDataInitialSyncChange = 1,
	JCloudDataQuotaViolationChange = 2,
	JCloudDataAccountChange = 3
}
public enum JCloudDataValueType
{
	JCloudDataNull,
	JCloudDataInt,
	JCloudDataFloat,
	JCloudDataString
}
/// <summary>
/// The old and new values are boxed as object, and their ValueType fields tell how to read them.
/// </summary>
public struct JCloudKeyValueChange
{
	public string Key;
	public JCloudDataValueType OldValueType;
	/// <summary>
	/// When the type is JCloudDataNull the value is expected to be empty.
	/// </summary>
	public object OldValue;
	public JCloudDataValueType NewValueType;
	public object NewValue;
}
public struct JCloudDataExternalChange
{
	public JCloudDataChangeReason Reason;
	/// <summary>
	/// All keys changed in a single external notification.
	/// </summary>
	public JCloudKeyValueChange[] ChangedKeyValues;
}

/// <summary>
/// Change type for #kJCloudDocumentInfoKeyContents
/// </summary>
public enum JCloudDocumentChangeType
{
	/// <summary>
	/// Document has just been created
	/// </summary>
	Added,
	/// <summary>
	/// Document has been directly changed
	/// </summary>
	Changed,
	/// <summary>
	/// Document has been removed  
	/// </summary>
	Removed
}

/// <summary>
/// Structure holding information about contents change
/// </summary>

public struct JCloudDocumentExternalChange
{
	/// <summary>
	/// Path of the document that changed.
	/// </summary>
	public string path;

	/// <summary>
	/// Change type
	/// </summary>
	public JCloudDocumentChangeType change;
}

public struct JCloudDocumentVersions
{
	/// <summary>
	/// Unique versions hash.
	/// 
	/// Will change each time an old version is removed, a new version is
	/// created or a merge happens.
	/// </summary>
	public string versionsHash;
	/// <summary>
	/// Array of JCloudDocumentVersionMetadata.
	/// 
	/// This array is ordered by the modification date, in an ascending way.
	/// 
	/// </summary>
	public JCloudDocumentVersionMetadata[] versionsMetadata;
}

public struct JCloudDocumentVersionMetadata
{
	/// <summary>
	/// Opaque version id, used to ask for a specific version.
	/// </summary>
	public byte[] uniqueIdentifier;
	/// <summary>
	/// Snapshot's modification date.
	/// </summary>
	public DateTime modificationDate;

	/// <summary>
	/// If contained in JCloudDocumentVersions#versionsMetadata, signals
	/// the cuuent version
	/// </summary>
	public bool isCurrent;
}
