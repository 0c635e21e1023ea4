using System;
using System.Xml.Serialization;
using Aliyun.OSS.Util;

namespace Aliyun.OSS
{
    /// <summary>
    /// The canned access control list.
    /// </summary>
    public enum CannedAccessControlList
    {
        /// <summary>
        /// Owner has read write permission.
        /// </summary>
        [XmlEnum("private")]
        [StringValue("private")]
        Private,

        /// <summary>
        /// Everyone can read, but owner has write permission.
        /// </summary>
        [XmlEnum("public-read")]
        [StringValue("public-read")]
        PublicRead,

        /// <summary>
        /// Everyone has read write permission.
        /// </summary>
        [XmlEnum("public-read-write")]
        [StringValue("public-read-write")]
        PublicReadWrite,

        /// <summary>
        /// Inherited from parent node.
        /// </summary>
        [XmlEnum("default")]
        [StringValue("default")]
        Default
    }

    /// <summary>
    /// Version control state.
    /// </summary>
    public enum VersioningStatus
    {
        /// <summary>
        /// Version control is off (default).
        /// </summary>
        Off,

        /// <summary>
        /// Version control is on.
        /// </summary>
        Enabled,

        /// <summary>
        /// Version control temporary suspended.
        /// </summary>
        Suspended
    }

    /// <summary>
    /// WORM state;
    /// </summary>
    public enum BucketWormState
    {
        /// <summary>
        /// WORM is in progress.
        /// </summary>
        InProgress,

        /// <summary>
        /// WORM is locked.
        /// </summary>
        Locked
    }

    /// <summary>
    /// Storage class.
    /// </summary>
    public enum StorageClass
    {
        /// <summary>
        /// Standard storage.
        /// </summary>
        Standard,

        /// <summary>
        /// Infrequent access storage.
        /// </summary>
        IA,

        /// <summary>
        /// Archive storage.
        /// </summary>
        Archive,

        /// <summary>
        /// Cold Archive storage.
        /// </summary>
        ColdArchive
    }

    /// <summary>
    /// Data redundancy type.
    /// </summary>
    public enum DataRedundancyType
    {
        /// <summary>
        /// Locally redundant storage.
        /// </summary>
        LRS,

        /// <summary>
        /// Zone-redundant storage.
        /// </summary>
        ZRS,
    }

    /// <summary>
    /// Compression type
    /// </summary>
    public enum CompressionType
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// GZIP
        /// </summary>
        GZIP
    }

    /// <summary>
    /// JSON type.
    /// </summary>
    public enum JSONType
    {
        /// <summary>
        /// The input is a JSON array.
        /// </summary>
        DOCUMENT,

        /// <summary>
        /// Every line is a JSON object.
        /// </summary>
        LINES
    }

    /// <summary>
    /// Rule status.
    /// </summary>
    public enum RuleStatus
    {
        /// <summary>
        /// Enabled.
        /// </summary>
        Enabled,

        /// <summary>
        /// Disabled.
        /// </summary>
        Disabled
    }

    /// <summary>
    /// Inventory optional field.
    /// </summary>
    public enum InventoryOptionalField
    {
        /// <summary>
        /// Object size.
        /// </summary>
        Size,

        /// <summary>
        /// Last modified date.
        /// </summary>
        LastModifiedDate,

        /// <summary>
        /// ETag value.
        /// </summary>
        ETag,

        /// <summary>
        /// Storage class.
        /// </summary>
        StorageClass,

        /// <summary>
        /// Is creating object by multipart uploading.
        /// </summary>
        IsMultipartUploaded,

        /// <summary>
        /// Encryption status.
        /// </summary>
        EncryptionStatus
    }

    /// <summary>
    /// Inventory frequenct.
    /// </summary>
    public enum InventoryFrequency
    {
        /// <summary>
        /// Once a day.
        /// </summary>
        Daily,

        /// <summary>
        /// Once a week.
        /// </summary>
        Weekly
    }

    /// <summary>
    /// Inventory included object versions.
    /// </summary>
    public enum InventoryIncludedObjectVersions
    {
        /// <summary>
        /// All object versions.
        /// </summary>
        All,

        /// <summary>
        /// Only current object version.
        /// </summary>
        Current
    }

    /// <summary>
    /// Inventory format.
    /// </summary>
    public enum InventoryFormat
    {
        /// <summary>
        /// Comma separated value.
        /// </summary>
        CSV
    }

    /// <summary>
    /// Permission.
    /// </summary>
    public enum Permission
    {
        /// <summary>
        /// Read.
        /// </summary>
        Read,

        /// <summary>
        /// Full Control.
        /// </summary>
        FullControl
    }

    /// <summary>
    /// Request payer.
    /// </summary>
    public enum RequestPayer
    {
        /// <summary>
        /// Bucket owner.
        /// </summary>
        BucketOwner,

        /// <summary>
        /// Requester.
        /// </summary>
        Requester
    }

    /// <summary>
    /// A enumeration value indicating what HTTP method to be used for the signed URL.
    /// </summary>
    public enum SignHttpMethod
    {
        /// <summary>
        /// Represents an HTTP GET protocol method.
        /// </summary>
        Get,

        /// <summary>
        /// Represents an HTTP DELETE protocol method.
        /// </summary>
        Delete,

        /// <summary>
        /// Represents an HTTP HEAD protocol method.
        /// </summary>
        Head,

        /// <summary>
        /// Represents an HTTP POST protocol method.
        /// </summary>
        Post,

        /// <summary>
        /// Represents an HTTP PUT protocol method.
        /// </summary>
        Put
    }

    /// <summary>
    /// Enumeration which chooses how to handle header info. Defaults to report.
    /// </summary>
    public enum FileHeaderInfo
    {
        /// <summary>
        /// 'none' is default, so the input does not have a header.
        /// </summary>
        None,

        /// <summary>
        /// 'Ignore' is same as none but skips all header lines.
        /// </summary>
        Ignore,

        /// <summary>
        /// 'use' mean the first line is a header, and you can use it in expression of SQL.
        /// </summary>
        Use
    }

    /// <summary>
    /// Tier type
    /// </summary>
    public enum TierType
    {
        /// <summary>
        /// Expedited
        /// </summary>
        Expedited,

        /// <summary>
        /// Standard
        /// </summary>
        Standard,

        /// <summary>
        /// Bulk
        /// </summary>
        Bulk
    }
}
