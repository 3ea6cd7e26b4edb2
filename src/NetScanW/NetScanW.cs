/*
 * Declares COM interfaces that managed code uses to drive an external scanning library. They cover
 * scanner setup and scanning to a file, reading fields from ID images, barcode and passport data,
 * and choosing the main image. Each interface is marked ComImport and TypeIdentifier, so the
 * runtime matches it to other embedded types by GUID, and each member carries its own DispId.
 * NetScanW and NetScanWex each declare an IIdData and an ISLibEx with different GUIDs, so these
 * are four separate COM interfaces despite the shared names. Nothing here holds state or enforces
 * an order of calls.
 */
namespace NetScanW
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("8AA8953F-CBED-499B-8001-BD49BAAEE280"), TypeIdentifier]
    public interface IIdData
    {
        /// <summary>
        /// Returns an int status from the component. Nothing in this code interprets that status,
        /// so callers must check it themselves.
        /// </summary>
        [DispId(2)]
        int RefreshData();

        /// <summary>
        /// BStr getters come back as managed strings. The marshaller converts the returned BSTR and
        /// frees it.
        /// </summary>
        string Address { [DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string City { [DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string State { [DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Zip { [DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(12)]
        int GetFaceImage([In, MarshalAs(UnmanagedType.LPStr)] string Source, [In, MarshalAs(UnmanagedType.LPStr)] string Dest, int idState);

        [DispId(14)]
        int InitLibrary([In, MarshalAs(UnmanagedType.LPStr)] string license);

        string license { [DispId(15)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// 0x10 is simply DispId 16. Hex and decimal DispIds are mixed throughout but are ordinary
        /// integers.
        /// </summary>
        string Class { [DispId(0x10)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Eyes { [DispId(20)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Hair { [DispId(0x15)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Height { [DispId(0x16)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Sex { [DispId(0x17)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Weight { [DispId(0x18)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Restriction { [DispId(0x1d)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Endorsements { [DispId(0x1f)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x25)]
        int GetSignImage([In, MarshalAs(UnmanagedType.LPStr)] string Source, [In, MarshalAs(UnmanagedType.LPStr)] string Dest, int idState);

        string NameFirst { [DispId(0x27)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string NameMiddle { [DispId(40)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string NameLast { [DispId(0x29)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string NameSuffix { [DispId(0x2a)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x3a)]
        int AutoDetectState([In, MarshalAs(UnmanagedType.LPStr)] string file);
    }

    [ComImport, Guid("8D4747F6-64C0-4BD6-B759-6B3592B7D1E7"), TypeIdentifier]
    public interface ISLibEx
    {
        /// <summary>
        /// Properties in this interface are typed short, so any value must fit in -32768..32767
        /// before it is assigned.
        /// </summary>
        short Resolution
        {
            [DispId(1)] get;
            [DispId(1)] [param: In] set;
        }

        short ScanWidth
        {
            [DispId(2)] get;
            [DispId(2)] [param: In] set;
        }

        short ScanHeight
        {
            [DispId(3)] get;
            [DispId(3)] [param: In] set;
        }

        short PaperInTray
        {
            [DispId(6)] get;
            [DispId(6)] [param: In] set;
        }

        /// <summary>
        /// Read-only and typed short rather than bool, so callers compare the number instead of
        /// testing a flag.
        /// </summary>
        short IsScannerValid { [DispId(7)] get; }

        [DispId(13)]
        int InitLibrary([In, MarshalAs(UnmanagedType.LPStr)] string license);

        [DispId(0x13)]
        int ScanToFileEx([MarshalAs(UnmanagedType.LPStr)] string FileName);

        short ScannerType { [DispId(0x15)] get; }

        short PressedButton { [DispId(0x16)] get; }
    }
}

namespace NetScanWex
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("C499663D-6363-4E3A-8C1E-AB58B8CE9149")]
    public interface ICBarCode
    {
        string Data1D { [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(3)]
        int Proc1DImage([In, MarshalAs(UnmanagedType.LPStr)] string ImageFile);

        string Eyes { [DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Hair { [DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Weight { [DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Height { [DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Set-only, so the value written cannot be read back through this interface.
        /// </summary>
        int Using4DigitsYearFormat { [DispId(14)] [param: In] set; }
    }

    [ComImport, TypeIdentifier, Guid("D2CD513F-F701-4AD6-A38C-903FD7EFA5B3")]
    public interface ICImage
    {
        [DispId(11)]
        int SetMainImage([In] int ImageType);
    }

    [ComImport, TypeIdentifier, Guid("EB9333FB-E2F2-49CB-BB10-9400A996CD7A")]
    public interface ICPassport
    {
        string IssueDate { [DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string End_POB { [DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string NameFirstNoneMRZ { [DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string NameLastNoneMRZ { [DispId(9)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Takes two LPStr arguments, a source and a destination, and returns an int status,
        /// matching the image-extraction methods of NetScanW.IIdData.
        /// </summary>
        [DispId(15)]
        int GetSignature([In, MarshalAs(UnmanagedType.LPStr)] string sourceFile, [In, MarshalAs(UnmanagedType.LPStr)] string destFile);

        string PassPassportNum_NON_MRZ { [DispId(20)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, TypeIdentifier, Guid("A3D13F9A-EBD2-43DB-89AE-91CC1FDC2269")]
    public interface IIdData
    {
        /// <summary>
        /// ImageA_assignment, angleA and angleB are passed In/Out by reference, so the caller must
        /// initialise them and then read whatever the component writes back. state and reserved are
        /// input only.
        /// </summary>
        [DispId(0x15)]
        int DetectProcessDuplexEX([In, MarshalAs(UnmanagedType.LPStr)] string ImageA, [In, MarshalAs(UnmanagedType.LPStr)] string ImageB, [In] int state, [In, Out] ref int ImageA_assignment, [In, Out] ref int angleA, [In, Out] ref int angleB, [In] short reserved);

        string DateOfBirth4 { [DispId(0x17)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string ExpirationDate4 { [DispId(0x18)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Returns void, so unlike the other methods there is no status to check.
        /// </summary>
        [DispId(0x1b)]
        void ResetIDFields();
    }

    [ComImport, Guid("A7BAE800-F1D0-4CF2-847D-25B41E108158"), TypeIdentifier]
    public interface ISLibEx
    {
        /// <summary>
        /// Returns an int status. Like InitLibrary, its result is not checked anywhere in this
        /// code.
        /// </summary>
        [DispId(1)]
        int UnInit();

        short Duplex
        {
            [DispId(8)] get;
            [DispId(8)] [param: In] set;
        }

        /// <summary>
        /// Set-only, like Using4DigitsYearFormat, so the chosen scanner cannot be read back here.
        /// </summary>
        short DefaultScanner { [DispId(10)] [param: In] set; }

        /// <summary>
        /// Returns an int status with no arguments. Any calibration settings come from the
        /// component's own state.
        /// </summary>
        [DispId(0x23)]
        int CalibrateScannerEx();
    }
}
