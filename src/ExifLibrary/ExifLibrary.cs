namespace ExifLibrary
{
    /// <summary> Specifies color space. </summary>
    public enum ColorSpace : ushort
    {
        /// <summary> Standard RGB. </summary>
        sRGB = 1,
        /// <summary> Uncalibrated. </summary>
        Uncalibrated = 0xFFFF
    };

    /// <summary> Specifies the image compresion scheme. </summary>
    public enum Compression : ushort
    {
        /// <summary> No compression. </summary>
        Uncompressed = 1,
        /// <summary> Baseline JPEG DCT compression. </summary>
        JPEGCompression = 6,
    };

    /// <summary> Specifies the direction of contrast processing during the capture. </summary>
    public enum Contrast : ushort
    {
        /// <summary> Normal. </summary>
        Normal = 0,
        /// <summary> Soft. </summary>
        Soft = 1,
        /// <summary> Hard. </summary>
        Hard = 2,
    };

    /// <summary> Specifies the use of special processing on image data, such as rendering geared to output. </summary>
    public enum CustomRendered : ushort
    {
        /// <summary> No special processing. </summary>
        NormalProcess = 0,
        /// <summary> Cutom processing. </summary>
        CustomProcess = 1,
    };

    /// <summary> Specifies the exposure mode that was set when the image was shot. </summary>
    public enum ExposureMode : ushort
    {
        /// <summary> Auto exposure. </summary>
        Auto = 0,
        /// <summary> Manual exposure. </summary>
        Manual = 1,
        /// <summary> Auto bracket exposure. </summary>
        AutoBracket = 2,
    };

    /// <summary> Specifies the image source. </summary>
    public enum FileSource : byte
    {
        /// <summary> DSC (Still Camera). </summary>
        DSC = 3,
    };

    /// <summary> Specifies the method for measuring altitude. </summary>
    public enum GPSAltitudeRef : byte
    {
        /// <summary> Above sea level. </summary>
        AboveSeaLevel = 0,
        /// <summary> Below sea level. </summary>
        BelowSeaLevel = 1,
    };

    /// <summary> Specifies whether differential correction is applied to the GPS receiver. </summary>
    public enum GPSDifferential : ushort
    {
        /// <summary> Measurement without differential correction. </summary>
        MeasurementWithoutDifferentialCorrection = 0,
        /// <summary> Measurement with differential correction applied. </summary>
        DifferentialCorrectionApplied = 1,
    };

    /// <summary> Specifies the reference direction for the direction of the image when it is captured. </summary>
    public enum GPSDirectionRef : byte
    {
        /// <summary> True direction. </summary>
        TrueDirection = (byte)'T',
        /// <summary> Magnetic direction. </summary>
        MagneticDirection = (byte)'M',
    };

    /// <summary> Specifies the unit used to express the GPS receiver speed of movement. </summary>
    public enum GPSDistanceRef : byte
    {
        /// <summary> Kilometers. </summary>
        Kilometers = (byte)'K',
        /// <summary> Miles. </summary>
        Miles = (byte)'M',
        /// <summary> Knots. </summary>
        Knots = (byte)'N',
    };

    /// <summary> Specifies whether the latitude is north or south latitude. </summary>
    public enum GPSLatitudeRef : byte
    {
        /// <summary> North latitude. </summary>
        North = (byte)'N',
        /// <summary> South latitude. </summary>
        South = (byte)'S',
    };

    /// <summary> Specifies whether the longitude is east or west longitude. </summary>
    public enum GPSLongitudeRef : byte
    {
        /// <summary> West longitude. </summary>
        West = (byte)'W',
        /// <summary> East longitude. </summary>
        East = (byte)'E',
    };

    /// <summary> Specifies the GPS measurement mode. </summary>
    public enum GPSMeasureMode : byte
    {
        /// <summary> Two-dimensional measurement. </summary>
        TwoDimensional = (byte)'2',
        /// <summary> Three-dimensional measurement. </summary>
        ThreeDimensional = (byte)'3',
    };

    /// <summary> Specifies the unit used to express the GPS receiver speed of movement. </summary>
    public enum GPSSpeedRef : byte
    {
        /// <summary> Kilometers per hour. </summary>
        KilometersPerHour = (byte)'K',
        /// <summary> Miles per hour. </summary>
        MilesPerHour = (byte)'M',
        /// <summary> Knots. </summary>
        Knots = (byte)'N',
    };

    /// <summary> Specifies the status of the GPS receiver when the image is recorded. </summary>
    public enum GPSStatus : byte
    {
        /// <summary> Measurement is in progress. </summary>
        MeasurementInProgress = (byte)'A',
        /// <summary> Measurement is Interoperability. </summary>
        MeasurementInteroperability = (byte)'V',
    };

    /// <summary> Specifies the degree of overall image gain adjustment. </summary>
    public enum GainControl : ushort
    {
        /// <summary> None. </summary>
        None = 0,
        /// <summary> Low gain up. </summary>
        LowGainUp = 1,
        /// <summary> High gain up. </summary>
        HighGainUp = 2,
        /// <summary> Low gain down. </summary>
        LowGainDown = 3,
        /// <summary>High gain down.</summary>
        HighGainDown = 4
    };

    /// <summary>Specifies the pixel composition.</summary>
    public enum PhotometricInterpretation : ushort
    {
        /// <summary>RGB image data.</summary>
        RGB = 2,
        /// <summary>YCbCr.</summary>
        YCbCr = 6,
    };

    /// <summary>Specifies the image organization format.</summary>
    public enum PlanarConfiguration : ushort
    {
        /// <summary>Chunky format.</summary>
        ChunkyFormat = 1,
        /// <summary>Planar format.</summary>
        PlanarFormat = 2,
    };

    /// <summary>Specifies the unit for measuring XResolution and YResolution.</summary>
    public enum ResolutionUnit : ushort
    {
        /// <summary>Inches.</summary>
        Inches = 2,
        /// <summary>Centimeters.</summary>
        Centimeters = 3,
    };

    /// <summary>Specifies set the chroma saturation when the image was shot.</summary>
    public enum Saturation : ushort
    {
        /// <summary>Normal saturation.</summary>
        Normal = 0,
        /// <summary>Low saturation.</summary>
        Low = 1,
        /// <summary>High saturation.</summary>
        High = 2,
    };

    /// <summary>Specifies the type of scene captured.</summary>
    public enum SceneCaptureType : ushort
    {
        /// <summary>Standard.</summary>
        Standard = 0,
        /// <summary>Landscape.</summary>
        Landscape = 1,
        /// <summary>Portrait.</summary>
        Portrait = 2,
        /// <summary>Night scene.</summary>
        NightScene = 3,
    };

    /// <summary>Specifies the type of scene.</summary>
    public enum SceneType : byte
    {
        /// <summary>Directly photographed image.</summary>
        DirectlyPhotographedImage = 1,
    };

    /// <summary>Specifies the degree of sharpness applied when the image was shot.</summary>
    public enum Sharpness : ushort
    {
        /// <summary>Normal.</summary>
        Normal = 0,
        /// <summary>Soft.</summary>
        Soft = 1,
        /// <summary>Hard.</summary>
        Hard = 2,
    };

    /// <summary>Specifies the distance to the subject.</summary>
    public enum SubjectDistanceRange : ushort
    {
        /// <summary>Unknown.</summary>
        Unknown = 0,
        /// <summary>Macro.</summary>
        Macro = 1,
        /// <summary>Close view.</summary>
        CloseView = 2,
        /// <summary>Distant view.</summary>
        DistantView = 3,
    };

    /// <summary>Specifies the white balance mode that was set when the image was shot.</summary>
    public enum WhiteBalance : ushort
    {
        /// <summary>Auto white balance.</summary>
        Auto = 0,
        /// <summary>Manual white balance.</summary>
        Manual = 1,
    };

    /// <summary>Specifies the Y and C positioning.</summary>
    public enum YCbCrPositioning : ushort
    {
        /// <summary>Positioned with datum points.</summary>
        Centered = 1,
        /// <summary>Co-sited.</summary>
        CoSited = 2,
    };
}
