/*
 * Decides what this installation may do by checking an authorization token kept in the current
 * user's registry and turning it into a feature level and a Super Star level, which the Supports
 * properties and MaxTracks compare against. DowloadRegistrySettings loads the stored license key,
 * name and token once, runs ParseValidateRegistrySettings on them (Decrypt, then ParseAuthToken's
 * HMAC check and AES-CFB decryption) and caches the outcome; the constructor triggers this first
 * load on Windows. Online activation writes a new token to the registry and forces a reload.
 * Offline activation first rebuilds such a token from a short checksummed key, through
 * Validate2Key and EncodeRegistrySettings. OfflineRegistrationKey produces the matching request
 * key for this computer, and every failure is kept as a first-wins numeric code in
 * ActivationIssue.
 */
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using ZenriVel.DotNetShared;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace ZenriVel.CommonControls.WinActivation;

// Handles "Activating" a given installation of an App with an Executable.
[Obfuscation(Feature = "preset(maximum)", Exclude = false)]
public class Activation: IActivation
{
    //------------------- 
    // reasons why we can't let you play
    public const int ACTIVATION_ISSUE_NONE = 0;
    /// <summary>
    /// These codes are stored through the ActivationIssue setter. Decrypt also reports exceptions
    /// as 1000 times a progress marker plus ACTIVATION_ISSUE_PARSE_AUTH_TOKEN_EXCEPTION, so callers
    /// can get values above 1000.
    /// </summary>
    public const int ACTIVATION_ISSUE_UNKNOWN_ATFL = 1;
    public const int ACTIVATION_ISSUE_POST_REG_SET = 2;
    public const int ACTIVATION_ISSUE_UNKNOWN_PAT = 3;

    public const int ACTIVATION_ISSUE_UNEXPECTED_LICENSE_KEY = 4;
    public const int ACTIVATION_ISSUE_UNEXPECTED_LICENSE_NAME = 5;
    public const int ACTIVATION_ISSUE_UNEXPECTED_COMP_ID = 6;
    public const int ACTIVATION_ISSUE_UNEXPECTED_MAJOR_VERSION = 7;
    public const int ACTIVATION_ISSUE_UNEXPECTED_MINOR_VERSION = 8;
    public const int ACTIVATION_ISSUE_GET_MODULE_INSTANCE = 9;
    public const int ACTIVATION_ISSUE_LESS_THAN_BASIC = 10;
    public const int ACTIVATION_ISSUE_AUTH_TOKEN_LEN = 11;
    public const int ACTIVATION_ISSUE_NO_TOKEN_KEY = 12;
    public const int ACTIVATION_ISSUE_TOKEN_KEY_SAFE_ARRAY = 13;
    public const int ACTIVATION_ISSUE_NO_SHA2HMAC = 14;
    public const int ACTIVATION_ISSUE_SHA2HMAC_START = 15;
    public const int ACTIVATION_ISSUE_ENCR_PAYLOAD_SAFE_ARRAY = 16;
    public const int ACTIVATION_ISSUE_SHA2HMAC_UPDATE = 17;
    public const int ACTIVATION_ISSUE_SHA2HMAC_FINISH = 18;
    public const int ACTIVATION_ISSUE_HMAC_SAFE_ARRAY = 19;
    public const int ACTIVATION_ISSUE_HMAC_LENGTH = 20;
    public const int ACTIVATION_ISSUE_HMAC_MISMATCH = 21;
    public const int ACTIVATION_ISSUE_IV_SAFE_ARRAY = 22;
    public const int ACTIVATION_ISSUE_NO_AESCFB = 23;
    public const int ACTIVATION_ISSUE_AESCFB_INIT = 24;
    public const int ACTIVATION_ISSUE_AESCFB_CRYPT = 25;
    public const int ACTIVATION_ISSUE_PAYLOAD_SAFE_ARRAY = 26;
    public const int ACTIVATION_ISSUE_PAYLOAD_LENGTH = 27;
    public const int ACTIVATION_ISSUE_PARSE_LICENSE_KEY = 28;
    public const int ACTIVATION_ISSUE_PARSE_LICENSE_NAME = 29;
    public const int ACTIVATION_ISSUE_PARSE_COMP_ID = 30;
    public const int ACTIVATION_ISSUE_PARSE_FEATURE_LEVEL = 31;
    public const int ACTIVATION_ISSUE_PARSE_MAJOR_VERSION = 32;
    public const int ACTIVATION_ISSUE_PARSE_MINOR_VERSION = 33;
    public const int ACTIVATION_ISSUE_PARSE_REVISION = 34;
    public const int ACTIVATION_ISSUE_PARSE_AUTH_TOKEN_EXCEPTION = 35;
    public const int ACTIVATION_ISSUE_NO_REGISTRY_KEY = 36;

    // ---------------------
    // Private constants

    // offline registration key layout
    private const int BLOCK_COUNT = 8;
    /// <summary>
    /// 8 blocks of 2 bytes give 16 bytes, exactly one AES block. That is why OfflineRegistrationKey
    /// returns null when the ciphertext has any other length.
    /// </summary>
    private const int BLOCK_LEN = 2;
    /// <summary>
    /// Each block is followed by one character from this table, indexed by the 4-bit checksum of
    /// that block's two bytes.
    /// </summary>
    private const string CSUM_SYMBOLS = "0123456789ABCDEF";

    // offline authorization key layout
    private const int OFFLN_BLOCKLEN_SEPERATED = 5;
    /// <summary>
    /// Number of leading decrypted bytes covered by the 8-bit checksum stored in byte 15 of the
    /// offline key's first 16 bytes.
    /// </summary>
    private const int OFFLN_ALLBYTECOUNT = 15;

    // authorization token layout (in hex characters)
    private const int AUTH_TOKEN_USUAL_LEN = 96;
    /// <summary>
    /// Sizes are in hex characters: 32 characters decode to a 16-byte IV and 64 to a 32-byte HMAC.
    /// A token of exactly 96 characters therefore carries an empty payload.
    /// </summary>
    private const int WAKA_IV_SIZE = 32;
    private const int WAKA_HMAC_SIZE = 64;

    // ---------------------
    // Private members

    private readonly Microsoft.Extensions.Logging.ILogger _logger;

    // whether or not we've tried to download the registry settings.
    private bool _downloaded;

    // Cached score for why we're or aren't allowed to run
    private int _activationIssue;

    // The License Key from the most recently activation
    private string? _licenseKey;

    // The License Name from the most recently activation
    private string? _licenseName;

    // If an authorization token is within a Beta-test window, the application will use either the beta version or beta-requested support and features.
    // Normally these values are expected to be false; they are only set to true if the user is running a beta, beta is active (current date is within a predefined window), and
    // they have either a version or feature level within the list of those that are upgraded for the beta.  This prevents someone from getting a terrible beta (if we have one)
    // and carrying it forward into our fully released versions once they're available.
    private bool _betaFeatureLevelBumped;

    /// <summary>
    /// Set only by CheckBetaLevel when a payload with major version below 6 is raised to 6.1 during
    /// the beta window.
    /// </summary>
    private bool _betaVersionBumped;

    // The feature level of the most recently activation.  A computer will only have one level
    private EnumFeatureLevel _featureLevel;

    // The Super Star feature level of the most recent activation.  0 for both if this computer isn't Super-Star approved
    // We use this information so that we can write-out values to the registry to tell the Lights On Remote
    // application (which doesn't need to be a commercial app) whether or not we support live shows.
    private EnumSuperStarFeatureLevel _superStarFeatureLevel;

    /// <summary>
    /// Null on non-Windows, where ThisComputerMatchesId returns false and OfflineRegistrationKey
    /// throws.
    /// </summary>
    private readonly ComputerId _computerId;

    // This is a human-readable form of this computer's id
    private readonly string _computerIdStr;

    // ------------------ 
    // Constructors
    

    public Activation()
    {
        // Until a token validates, the instance reports NotActivated and no Super Star approval.
        // That also makes EncryptSaveFiles true.
        _logger = Global.LogFactory.CreateLogger<Activation>();
        FeatureLevel = EnumFeatureLevel.NotActivated;
        SuperStarFeatureLevel = EnumSuperStarFeatureLevel.NotApprovedSuperStar;
        _licenseKey = string.Empty;
        _licenseName = string.Empty;
        _betaFeatureLevelBumped = false;
        _betaVersionBumped = false;
        if (OperatingSystem.IsWindows())
        {
            _computerId = new ComputerId();
            _computerIdStr = _computerId.ToString();
            _downloaded = false;
            // Only Windows loads the registry here. Elsewhere FeatureLevel stays NotActivated,
            // because DowloadRegistrySettings returns early there too.
            DowloadRegistrySettings(false);
        }
        else
        {
            _computerId = null!;
            _computerIdStr = String.Empty;
        }
    }

    public string FeatureLevelName
    {
        get
        {
            // Makes sure the cached level is loaded. After the first load this returns at once
            // unless a caller forced a reload.
            DowloadRegistrySettings(false); 
            // Unlisted enum values show their number, for example "Unknown (7)" for a level of 7.
            return FeatureLevel switch
            {
                EnumFeatureLevel.NotActivated => "Not activated",
                EnumFeatureLevel.LessThanBasic => "Less than basic",
                EnumFeatureLevel.Basic => "Basic",
                EnumFeatureLevel.Elite => "Elite",
                EnumFeatureLevel.EliteRestricted => "Elite-Restricted",
                EnumFeatureLevel.XMas => "XMas",
                _ => $"Unknown ({(int)FeatureLevel})"
            };
        }
    }

    public string LicenseName
    {
        get => _licenseName!;
        private set => _licenseName = value;
    }

    public string LicenseKey
    {
        get => _licenseKey!;
        private set => _licenseKey = value;
    }

    public bool IsActivated
    {
        get
        {
            DowloadRegistrySettings(false);
            // Any validated level, even LessThanBasic, counts as activated.
            return FeatureLevel != EnumFeatureLevel.NotActivated;
        }
    }

    // The maximum number of tracks allowed per sequence
    public int MaxTracks
    {
        get
        {
            // The checks depend on the enum's numeric order. NotActivated and LessThanBasic fall
            // under the first test and get 2 tracks, Elite gets 4, and EliteRestricted and above
            // are unlimited. This reads the cached level without triggering a registry load.
            if (FeatureLevel <= EnumFeatureLevel.Basic)
            {
                return 2;
            }

            if (FeatureLevel <= EnumFeatureLevel.Elite)
            {
                return 4;
            }

            return Int32.MaxValue;
        }
    }

    // The maximum number of timing grids allowed per sequence
    public int MaxTimingGrids => Int32.MaxValue;

    // Save files are encrypted for computers that aren't activated
    public bool EncryptSaveFiles => (FeatureLevel == EnumFeatureLevel.NotActivated);

    /// <summary>
    /// Each Supports property is a threshold test, so a higher feature level inherits every feature
    /// of the lower ones.
    /// </summary>
    public bool SupportsDMXIntensity => SupportsThisFeatureLevel(EnumFeatureLevel.EliteRestricted);

    public bool SupportsShellCommands => SupportsThisFeatureLevel(EnumFeatureLevel.EliteRestricted);

    // can the commercial-level user save/or chose "Export Sequence to Network Folder"
    public bool SupportsCreatingProtectedSequences => SupportsThisFeatureLevel(EnumFeatureLevel.EliteRestricted);

    // Can this user see the "Export Sequence to Network Folder" button and use the feature and are their files protected?
    public bool SupportsNetworkExport => SupportsThisFeatureLevel(EnumFeatureLevel.EliteRestricted);

    // Are subsequences supported by  this feature level
    public bool SupportsSubsequence => SupportsThisFeatureLevel(EnumFeatureLevel.EliteRestricted);

    // True if we allow background sequences in the show
    public bool SupportsShowBackgroundSequences => SupportsThisFeatureLevel(EnumFeatureLevel.Elite);

    // True if we allow start sequences in the show
    public bool SupportsShowStartSequences => SupportsThisFeatureLevel(EnumFeatureLevel.LessThanBasic);

    // True if we allow end sequences in the show
    public bool SupportsShowEndSequences => SupportsThisFeatureLevel(EnumFeatureLevel.LessThanBasic);

    // True if this feature level supports "interaction groups" in shows
    public bool SupportsShowInteractiveGroups => SupportsThisFeatureLevel(EnumFeatureLevel.EliteRestricted);

    // True if we allow on-demand sequences in the show

    public bool SupportsShowOnDemand => SupportsThisFeatureLevel(EnumFeatureLevel.LessThanBasic);

    // True if we allow live sequences in the show
    public bool SupportsLiveShows => SupportsThisFeatureLevel(EnumFeatureLevel.XMas);

    // True if we allow blob sequences in the show, or if there is a Beta to cover this
    // If true, then this computer can handle using blob sequences for recoding the intensities (slightly less accurate,
    // but more space efficient for timing grids)
    public bool SupportsIntensityBlobs => SupportsThisFeatureLevel(EnumFeatureLevel.XMas) || BetaFeatureLevelBumped;

    // Under certain conditions, we bump the user's support settings during a Beta.  This variable stores that state
    // so that we can visually indicate in the splash screen that it has happened
    public bool BetaFeatureLevelBumped
    {
        // Read by SupportsIntensityBlobs, which lets a beta bump grant blob support without the
        // XMas level.
        get => _betaFeatureLevelBumped;
        private set => _betaFeatureLevelBumped = value;
    }

    // Under certain conditions, we bump the user's supported version settings during a Beta.  This variable stores that state
    // so that we can visually indicate in the splash screen that it has happened
    public bool BetaVersionBumped
    {
        get => _betaVersionBumped;
        private set => _betaVersionBumped = value;
    }

    // The feature level for this computer
    public EnumFeatureLevel FeatureLevel
    {
        get => _featureLevel;
        private set => _featureLevel  = value;
    }

    // The Super Star feature level for this computer
    public EnumSuperStarFeatureLevel SuperStarFeatureLevel
    {
        get => _superStarFeatureLevel;
        private set => _superStarFeatureLevel = value;
    }

    public string ComputerID => _computerIdStr;

    public string SuperStarFeatureLevelName
    {
        get
        {
            // The default arm prints the enum's own ToString, which is its name for a defined
            // value and its number otherwise.
            switch(SuperStarFeatureLevel)
            {
                case EnumSuperStarFeatureLevel.NotApprovedSuperStar:
                    return "Not Apporved";
                case EnumSuperStarFeatureLevel.TestOnly:
                    return "Test Only";
                case EnumSuperStarFeatureLevel.TwentyTwentyTwo:
                    return "2022 Apporved";
                case EnumSuperStarFeatureLevel.TwentyTwentyFour:
                    return "2024 Apporved";
                case EnumSuperStarFeatureLevel.TwentyTwentyFive:
                    return "2025 Apporved";
                case EnumSuperStarFeatureLevel.TwentyTwentySix:
                    return "2026 Approved";
                case EnumSuperStarFeatureLevel.TwentyTwentyEightBeta:
                    return "2028 Beta";
                case EnumSuperStarFeatureLevel.TwentyTwentyEight:
                    return "2028 Apporved";
                case EnumSuperStarFeatureLevel.TwentyTwentyEightApproved:
                    return "2028 Apporved";
                case EnumSuperStarFeatureLevel.TwentyTwentyNineBeta:
                    return "2029 Beta";
                case EnumSuperStarFeatureLevel.TwentyTwentyNine:
                    return "2029 Approved";
                default:
                    return $"Unknown ({SuperStarFeatureLevel})";
            }
        }
    }

    // gives details as to why the computer cannot be activated.
    public int ActivationIssue
    {
        get => _activationIssue;
        private set
        {
            // First-wins rule: an issue is recorded only when none is recorded yet, and assigning
            // NONE clears it. For example, setting 21 and then 4 leaves 21.
            if (value == ACTIVATION_ISSUE_NONE || _activationIssue == ACTIVATION_ISSUE_NONE)
            {
                _activationIssue = value;
            }
        }
    }

    public bool ThisComputerMatchesId(string compId)
    {
        // A null id string is compared as an empty string instead of being passed on.
        return _computerId != null && _computerId.MatchesId(compId ?? string.Empty);
    }

    public void ActivateRALLEREX(string authToken, string licenseName, string licenseKey)
    {
        // update Registry and call DownloadRegistrySettings
        ActivationIssue = ACTIVATION_ISSUE_NONE;
        // Validates the new values before anything is written, so a bad token never overwrites a
        // working registry entry. Each failure records its own code in ActivationIssue first.
        EnumFeatureLevel newFeatureLevel = ParseValidateRegistrySettings(authToken, licenseName, licenseKey).FeatureLevel();
        if (!OperatingSystem.IsWindows() || newFeatureLevel == EnumFeatureLevel.NotActivated)
        {
            // This code sticks only when validation recorded nothing, because of the first-wins
            // setter. Non-Windows platforms always end here.
            ActivationIssue = ACTIVATION_ISSUE_UNKNOWN_ATFL;
            return;
        }

        string subKey = RALLEREXRegistry.SharedSubKeyName(@"Activation");
        RALLEREXRegistry.SetStringValue(subKey, "KEY", licenseKey);
        RALLEREXRegistry.SetStringValue(subKey, "NAME", licenseName);
        RALLEREXRegistry.SetStringValue(subKey, "ATOK", authToken);
        // After a successful validation the issue is still NONE, so this code is stored and stays
        // in place through the forced reload that follows.
        ActivationIssue = ACTIVATION_ISSUE_POST_REG_SET;
        // The forced reload rereads the values just written and refreshes FeatureLevel,
        // SuperStarFeatureLevel and the output registry values.
        DowloadRegistrySettings(true);
    }

    public void ActivateRALLEREXOffline(string offlineAuthKey, string licenseName, string licenseKey)
    {
        // Null means the offline key did not decode or did not match this computer. In that case
        // nothing is written and ActivationIssue is left unchanged.
        string? authToken = OfflineAuthKeyToAuthToken(offlineAuthKey, licenseName, licenseKey);
        if (!String.IsNullOrEmpty(authToken))
        {
            ActivateRALLEREX(authToken, licenseName, licenseKey);
        }
    }

    public string? OfflineRegistrationKey(string licenseName, string licenseKey)
    {
        if (String.IsNullOrEmpty(licenseName))
        {
            throw new ArgumentNullException(@"OfflineRegistrationKey: license name is null or empty");
        }

        if (String.IsNullOrEmpty(licenseKey))
        {
            throw new ArgumentNullException(@"OfflineRegistrationKey: license key is null or empty");
        }

        var sequence = new List<byte>();
        // Builds the 16-byte plaintext: major, minor and revision as 2-byte shorts (6 bytes), then
        // the compressed computer id, then one checksum byte. Only a 9-byte compressed id gives a
        // total of 16, matching the layout Validate2Key reads back.
        var fileVer = GetExecutingFileVersion() ?? throw new InvalidOperationException();
        sequence.AddRange(BitConverter.GetBytes((short)fileVer.Major));
        sequence.AddRange(BitConverter.GetBytes((short)fileVer.Minor));
        sequence.AddRange(BitConverter.GetBytes((short)fileVer.Revision));
        var byteArray = _computerId?.Compress() ?? throw new InvalidOperationException(@"OfflineRegistrationKey: computer id is not available");
        sequence.AddRange(byteArray);
        // The 8-bit checksum covers every byte added so far. Validate2Key recomputes it over the
        // first 15 decrypted bytes.
        byte checksum = Shake2UpBiatch(sequence, sequence.Count * 8);
        sequence.Add(checksum);

        // encrypt contents
        byte[] key = DecryptionKey(licenseName, licenseKey, true) ?? throw new InvalidOperationException();
        byte[] encryptedBytes;
        using (var aes = Aes.Create())
        {
            aes.Key = key;
            // ECB with no padding encrypts the single 16-byte block as is. Any other length makes
            // TransformFinalBlock throw.
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.None;
            using var decryptor = aes.CreateEncryptor();
            byte[] sequenceArray = sequence.ToArray();
            encryptedBytes = decryptor.TransformFinalBlock(sequenceArray, 0, sequenceArray.Length);
        }

        if (encryptedBytes.Length != BLOCK_COUNT * BLOCK_LEN)
        {
            return null;
        }

        var sb = new StringBuilder();
        for (int i = 0; i < BLOCK_COUNT; i++)
        {
            if (i > 0)
            {
                sb.Append('-');
            }

            // Block i takes bytes 2i and 2i+1. Each block becomes four hex characters plus a
            // checksum character, and blocks are joined by dashes, for 8×5+7 = 47 characters in
            // all.
            byte[] rgb = (encryptedBytes as IEnumerable<byte>).Skip(2 * i).Take(2).ToArray();
            string hex = rgb.ByteArrayToHexString("");
            sb.Append(hex);
            byte csum = Shake2UpBiatch(rgb);
            // The checksum is masked to its low 4 bits and mapped to a hex digit, so each block
            // reads like "XXXXC".
            char csum_c = CSUM_SYMBOLS[csum & 0x0F];
            sb.Append(csum_c);
        }

        return sb.ToString();
    }

    // ------------------ 
    // Private Methods

    // Derives the key of an authorization token from its IV
    private static byte[] TokenKey(byte[] rgb_auth_token)
    {
        // The same fixed material is hashed for every token, so the only varying input is the IV
        // carried in the token.
        byte[] key = new byte[37]; // placeholder for the secret key material

        // Hashes the material and then the IV in each of 4096 rounds. The final empty block closes
        // the hash, giving 32 bytes that serve as both the AES-256 key and the HMAC key.
        using var sha256 = SHA256.Create();
        sha256.Initialize();
        for (int i = 0; i < 4096; i++)
        {
            sha256.TransformBlock(key, 0, key.Length, null, 0);
            sha256.TransformBlock(rgb_auth_token, 0, rgb_auth_token.Length, null, 0);
        }

        sha256.TransformFinalBlock(key, 0, 0);
        return sha256.Hash!;
    }

    /// <summary>
    /// Hashes the fixed material, then the UTF-16 license name bytes, then the license key bytes,
    /// in each of 4096 rounds. Changing a character of either string, or its case, gives a
    /// different 32-byte AES key.
    /// </summary>
    private static byte[]? DecryptionKey(string licenseName, string licenseKey, bool withPasswordsInReverse)
    {
        byte[] rgb_begin = new byte[37]; // placeholder for the secret key material

        byte[] rgb_name_plus_key = Encoding.Unicode.GetBytes(licenseName);
        byte[] rgb_key_plus_name = Encoding.Unicode.GetBytes(licenseKey);

        using var sha256 = SHA256.Create();
        sha256.Initialize();
        for (int i = 0; i < 4096; i++)
        {
            // With the flag set, the license key bytes also come before the fixed material in each
            // round, so the two modes never give the same key.
            if (withPasswordsInReverse)
            {
                sha256.TransformBlock(rgb_key_plus_name, 0, rgb_key_plus_name.Length, null, 0);
            }

            sha256.TransformBlock(rgb_begin, 0, rgb_begin.Length, null, 0);
            sha256.TransformBlock(rgb_name_plus_key, 0, rgb_name_plus_key.Length, null, 0);
            sha256.TransformBlock(rgb_key_plus_name, 0, rgb_key_plus_name.Length, null, 0);
        }

        sha256.TransformFinalBlock(rgb_begin, 0, 0);
        return sha256.Hash;
    }

    // Crude decryption method
    private static RegistrySettings Decrypt(string authToken)
    {
        // Never throws. All failures are recorded as issue codes on the returned settings, and
        // their fields keep the empty defaults.
        var returnValue = new RegistrySettings();
        int failedLocation = 0;
        try
        {
            // The out argument is written as ParseAuthToken advances. If it throws after setting
            // 7, failedLocation still holds 7 and the catch records 7035.
            ParseAuthToken(authToken, out string? jsonPayload, out int failReason, out failedLocation);
            failedLocation = 40;
            // A non-zero reason from ParseAuthToken wins, and the payload is not split.
            if (failReason != 0)
            {
                returnValue.SetActivationIssue(failReason);
            }
            else if (String.IsNullOrEmpty(jsonPayload))
            {
                returnValue.SetActivationIssue(ACTIVATION_ISSUE_PAYLOAD_LENGTH);
            }
            else
            {
                failedLocation = 41;
                // The payload is seven '+'-separated fields, each the hex of a UTF-16 string.
                // Fields past the seventh are ignored.
                var rgs = jsonPayload!.Split('+');
                if (rgs.Length < 7)
                {
                    returnValue.SetActivationIssue(ACTIVATION_ISSUE_PAYLOAD_LENGTH);
                }
                else
                {
                    failedLocation = 42;
                    var hexDecoded = new string[7]; // license key, license name, comp_id, feature level, major, minor, revision

                    for (int i = 0; i < 7; i++)
                    {
                        hexDecoded[i] = Encoding.Unicode.GetString(rgs[i].HexStringToByteArray());
                    }

                    failedLocation = 43;
                    returnValue.LicenseKey = hexDecoded[0];
                    returnValue.LicenseName = hexDecoded[1];
                    returnValue.SetComputerId(hexDecoded[2]);

                    failedLocation = 44;

                    // The feature level field is a packed decimal such as 427, which
                    // FeatureLevelPair(int) splits into a feature level and a Super Star level.
                    if (int.TryParse(hexDecoded[3], out int value))
                    {
                        returnValue.FeatureLevel = new FeatureLevelPair(value);
                    }
                    else
                    {
                        returnValue.SetActivationIssue(ACTIVATION_ISSUE_PARSE_FEATURE_LEVEL);
                    }
                    if (int.TryParse(hexDecoded[4], out value) && int.TryParse(hexDecoded[5], out int value2) && int.TryParse(hexDecoded[6], out int rev2))
                    {
                        // The third field becomes the revision and the build is fixed at 0. For
                        // example, "5", "3" and "0" give 5.3.0.0.
                        returnValue.PayloadVersion = new Version(value, value2, 0, rev2);
                    }
                    else
                    {
                        // Any of the three version fields failing to parse records the
                        // major-version parse code.
                        returnValue.SetActivationIssue(ACTIVATION_ISSUE_PARSE_MAJOR_VERSION);
                    }
                }
            }
        }
        catch (Exception)
        {
            // For example, an exception after marker 42 records 42035.
            returnValue.SetActivationIssue(1000 * failedLocation + ACTIVATION_ISSUE_PARSE_AUTH_TOKEN_EXCEPTION);
        }

        return returnValue;
    }

    /// <summary>
    /// Token layout: 32 hex characters of IV, 64 of HMAC-SHA256, then the hex ciphertext. Each
    /// failedLocation assignment marks progress so that Decrypt can report where an exception
    /// happened.
    /// </summary>
    private static void ParseAuthToken(string enc_str, out string? payload, out int failReason, out int failedLocation)
    {
        payload = null;
        failReason = 0;
        failedLocation = 1;
        int len = enc_str.Length;
        failedLocation = 2;
        if (len < AUTH_TOKEN_USUAL_LEN)
        {
            failReason = ACTIVATION_ISSUE_AUTH_TOKEN_LEN;
            return;
        }

        failedLocation = 3;
        string strIV = enc_str[..WAKA_IV_SIZE];
        failedLocation = 4;
        string hmacStr = enc_str.Substring(WAKA_IV_SIZE, WAKA_HMAC_SIZE);
        failedLocation = 5;
        string encPayload = enc_str[(WAKA_IV_SIZE + WAKA_HMAC_SIZE)..];
        failedLocation = 6;
        // Malformed hex in any part throws here. Decrypt turns that into a location-coded issue.
        byte[] rgb_iv = strIV.HexStringToByteArray();
        failedLocation = 7;
        byte[] rgb_hmac = hmacStr.HexStringToByteArray();
        failedLocation = 8;
        byte[] rgb_enc = encPayload.HexStringToByteArray();
        failedLocation = 9;
        byte[]? key = TokenKey(rgb_iv);
        failedLocation = ACTIVATION_ISSUE_LESS_THAN_BASIC;
        if (key == null)
        {
            failReason = ACTIVATION_ISSUE_NO_TOKEN_KEY;
            return;
        }
        failedLocation = ACTIVATION_ISSUE_AUTH_TOKEN_LEN;

        // Check HMAC of payload
        byte[] rgb_hmac_calced;
        using (var hmac = new HMACSHA256(key))
        {
            // The HMAC is taken over the ciphertext and checked before decryption, so a token with
            // any altered character is rejected without being decrypted.
            rgb_hmac_calced = hmac.ComputeHash(rgb_enc);
        }
        failedLocation = ACTIVATION_ISSUE_PARSE_LICENSE_NAME;
        if (!rgb_hmac_calced.SequenceEqual(rgb_hmac))
        {
            failReason = ACTIVATION_ISSUE_HMAC_MISMATCH;
            return;
        }

        failedLocation = ACTIVATION_ISSUE_PARSE_COMP_ID;
        using (var aes256 = Aes.Create())
        {
            failedLocation = ACTIVATION_ISSUE_PARSE_FEATURE_LEVEL;
            // The IV is 16 bytes, as AES needs, only when the first 32 characters are valid hex.
            aes256.IV = rgb_iv;
            aes256.Key = key;
            aes256.Mode = CipherMode.CFB;
            // CFB with 8-bit feedback and no padding is a stream mode, so the plaintext is as long
            // as the ciphertext whatever its length.
            aes256.FeedbackSize = 8;
            aes256.Padding = PaddingMode.None;
            // decrypt contents
            using var cryptoTransform = aes256.CreateDecryptor();
            failedLocation = ACTIVATION_ISSUE_PARSE_MAJOR_VERSION;
            var rgbPayload = cryptoTransform.TransformFinalBlock(rgb_enc, 0, rgb_enc.Length);
            failedLocation = ACTIVATION_ISSUE_PARSE_MINOR_VERSION;
            // The bytes are read as UTF-16, which is the encoding EncodeRegistrySettings writes.
            payload = Encoding.Unicode.GetString(rgbPayload);
        }
    }

    private static Version? GetExecutingFileVersion()
    {
        // The version comes from the running executable's file metadata, not from any assembly
        // attribute.
        var file_name = Environment.ProcessPath;
        if (file_name == null)
        {
            return null;
        }

        string ver = FileVersionInfo.GetVersionInfo(file_name).FileVersion!;
        // A malformed version string makes the Version constructor throw.
        // ParseValidateRegistrySettings and EncodeRegistrySettings catch that, but
        // OfflineRegistrationKey does not.
        return ver != null ? new Version(ver) : null;
    }

    /// <summary>
    /// Computes a 4-bit checksum by polynomial long division over the input's bits, taking them a
    /// nibble at a time from the high nibble of byte 0 onward. The remainder stays in the low bits.
    /// </summary>
    private static byte Shake2UpBiatch(byte[]? rgb)
    {
        if (rgb == null)
        {
            throw new ArgumentNullException(nameof(rgb));
        }

        int cbits = rgb.Length * 8;
        if (cbits == 0)
        {
            return 0;
        }

        // Inputs of at most 4 bits simply return their top bits. Since any non-empty array has at
        // least 8 bits, this branch is not reached by callers.
        if (cbits <= 4)
        {
            return (byte)(rgb[0] >> (8 - cbits));
        }

        byte current_checksum = (byte)(rgb[0] >> 4);

        int iByte = 0;
        bool hiHalf = true;
        int lhs = 7;

        while (cbits > 4)
        {
            // Each time lhs wraps back to 7, the next nibble is shifted in: the low nibble of the
            // current byte, or the high nibble of the next one.
            if (lhs == 7)
            {
                current_checksum <<= 4;
                if (hiHalf)
                {
                    current_checksum |= (byte)(rgb[iByte] & 0x0F);
                }
                else
                {
                    current_checksum |= (byte)(rgb[iByte] >> 4);
                }

                if (hiHalf)
                {
                    iByte++;
                }

                hiHalf = !hiHalf;
            }

            byte xor = (byte)(1 << lhs);
            if ((current_checksum & xor) != 0)
            {
                // Aligns the polynomial's top bit with bit lhs, so the XOR clears that bit and
                // reduces the register.
                byte polynomial = (byte)(0x13 << (lhs - 4));
                current_checksum ^= polynomial;
            }

            cbits--;
            lhs--;
            if (lhs == 3)
            {
                lhs = 7;
            }
        }

        if (lhs != 7)
        {
            // When the loop stops mid-window, this shift moves the remainder down to the low bits.
            current_checksum >>= lhs - 3;
        }

        return current_checksum;
    }

    /// <summary>
    /// Same division with an 8-bit remainder, shifting in whole bytes and using the polynomial
    /// constant shown. It checks only the first cbits bits, so 15 bytes × 8 = 120 bits leaves a
    /// trailing checksum byte out. Unlike the array form, it returns 0 for null.
    /// </summary>
    private static byte Shake2UpBiatch(IReadOnlyList<byte>? list, int cbits)
    {
        if (list == null || cbits == 0)
        {
            return 0;
        }

        if (cbits <= 8)
        {
            return (byte)(list[0] >> (8 - cbits));
        }

        ushort current_checksum = list[0];
        int iByte = 1;
        int bit = 15;
        while (cbits > 8)
        {
            if (bit == 15)
            {
                current_checksum <<= 8;
                current_checksum |= list[iByte];
                iByte++;
            }

            ushort xor = (ushort)(1 << bit);
            if ((current_checksum & xor) != 0)
            {
                // Aligns the polynomial's top bit with the bit being tested.
                ushort polynomial = (ushort)(0x14d << (bit - 8));
                current_checksum ^= polynomial;
            }

            cbits--;
            bit--;
            if (bit == 7)
            {
                bit = 15;
            }
        }

        if (bit != 15)
        {
            current_checksum >>= bit - 7;
        }

        return (byte)current_checksum;
    }

    // This hex-encodes the contents as Unicode bytes
    private static string PrepEncrypt(string str)
    {
        // Encodes the string as UTF-16 and then as hex, the field format Decrypt reverses. For
        // example, "5" becomes "3500".
        byte[] bytes = Encoding.Unicode.GetBytes(str);
        return bytes.ByteArrayToHexString("");
    }

    private string? OfflineAuthKeyToAuthToken(string offlineAuthKey, string licenseName, string licenseKey)
    {
        if (String.IsNullOrEmpty(offlineAuthKey))
        {
            return null;
        }
        if (String.IsNullOrEmpty(licenseKey))
        {
            return null;
        }
        if (String.IsNullOrEmpty(licenseName))
        {
            return null;
        }
        // Any empty argument gives null, and so does a key that fails Validate2Key.
        return EncodeRegistrySettings(Validate2Key(offlineAuthKey, licenseName, licenseKey));
    }

    private string? EncodeRegistrySettings(RegistrySettings? registrySettings)
    {
        // A missing feature level means no usable payload, so no token is built.
        if (registrySettings == null || registrySettings.FeatureLevel == null)
        {
            return null; // bad as an authorization token
        }
        
        // we're just going to hand-encode the Registry entries into a token and return it
        // Then we'll encrypt and hex-encode it and have ourselves a new authorization token!
        string? rval = null;
        try
        {
            var fileVer = GetExecutingFileVersion();
            if (fileVer == null)
            {
                return null;
            }
            // if the versions match up, this is a legitimate offline authorization
            // if the versions don't match but are close, this might be one for an upgrade
            // we ignore minor versions because people will appreciate not having to get a new offline key
            // for minor releases
            short major;
            short minor;
            // Keeps the key's own version when it has the running major version and its minor is
            // at most six above the running minor. For example, running 5.2, a key for 5.7 stays
            // 5.7 (7 ≤ 8), but a key for 5.9 is replaced by 5.2.
            if (registrySettings.PayloadVersion != null && registrySettings.PayloadVersion.Major == fileVer.Major && registrySettings.PayloadVersion.Minor <= fileVer.Minor + 6)
            {
                major = (short)registrySettings.PayloadVersion.Major;
                minor = (short)registrySettings.PayloadVersion.Minor;
            }
            else
            {
                major = (short)fileVer.Major;
                minor = (short)fileVer.Minor;
            }
            var pairs = new List<string>
            {
                PrepEncrypt(registrySettings.LicenseKey),
                PrepEncrypt(registrySettings.LicenseName),
                PrepEncrypt(registrySettings.GetComputerId()),
                PrepEncrypt(registrySettings.FeatureLevel!.ToShort().ToString()),
                PrepEncrypt(major.ToString()),
                PrepEncrypt(minor.ToString()),
                PrepEncrypt("0") // Not a thing anymore, but we continue to pretend
            };
            string strToken = string.Join("+", pairs);

            // encode the results into a payload similar to the payload
            // that we'd normally grab from the server.
            var tokenBytes = Encoding.Unicode.GetBytes(strToken);
            // ReSharper disable once InconsistentNaming
            var rgbIv = RandomNumberGenerator.GetBytes(WAKA_IV_SIZE>>1);
            using Aes aesEncrypt = Aes.Create();
            aesEncrypt.IV = rgbIv;
            aesEncrypt.Key = TokenKey(rgbIv) ?? throw new InvalidOperationException();
            aesEncrypt.Mode = CipherMode.CFB;
            aesEncrypt.FeedbackSize = 8;
            aesEncrypt.Padding = PaddingMode.None;
            // encrypt contents
            using var cryptoTransform = aesEncrypt.CreateEncryptor();
            var encToken = cryptoTransform.TransformFinalBlock(tokenBytes, 0, tokenBytes.Length);
            using var hmac = new HMACSHA256(aesEncrypt.Key);
            var hmacBytes = hmac.ComputeHash(encToken);
            // Writes IV, HMAC and ciphertext in the order ParseAuthToken expects, so the result
            // passes the same validation as a stored token.
            rval = rgbIv.ByteArrayToHexString("") + hmacBytes.ByteArrayToHexString("") + encToken.ByteArrayToHexString("");
        }
        catch (Exception)
        {
            rval = null;
        }
        return rval;
    }

    // old offline authentication method
    private RegistrySettings? Validate2Key(string offline1AuthKey, string licenseName, string licenseKey)
    {
        // The offline key is made of 5-character groups: four hex characters, which decode to two
        // bytes, and one hex checksum character.
        if (String.IsNullOrEmpty(offline1AuthKey) || offline1AuthKey.Length % OFFLN_BLOCKLEN_SEPERATED != 0)
        {
            return null; // we don't recognize this format
        }

        var listByte = new List<byte>();
        for (int i = 0; i < offline1AuthKey.Length;  i += OFFLN_BLOCKLEN_SEPERATED)
        {
            // Substring throws if the four hex characters are incomplete, which the length check
            // above prevents. An invalid hex digit is caught and returns null.
            string offline1AuthKeySegment = offline1AuthKey.Substring(i, 4);
            byte[] rgb;
            try
            {
                rgb = offline1AuthKeySegment.HexStringToByteArray();
            }
            catch (Exception)
            {
                return null;
            }

            byte checksum;
            try
            {
                checksum = Convert.ToByte(offline1AuthKey.Substring(i + 4, 1), 16);
            }
            catch (Exception)
            {
                return null;
            }

            // Each group's bytes must reproduce its checksum character, so a mistyped character in
            // any group is rejected before anything is decrypted.
            if (Shake2UpBiatch(rgb) != checksum)
            {
                return null;
            }

            listByte.AddRange(rgb);
        }

        // Exactly ten groups, or 50 characters, give the 20 bytes required here: a 16-byte
        // encrypted block followed by 4 version bytes.
        if (listByte.Count != 20)
        {
            return null;
        }

        byte[]? key = DecryptionKey(licenseName, licenseKey, false);
        if (key == null)
        {
            return null;
        }

        // Takes the first 16 bytes, the AES block. The count here is the numeric value of the
        // constant named, which is 16.
        byte[]? rgb_encrypted_contents = listByte.Take(ACTIVATION_ISSUE_ENCR_PAYLOAD_SAFE_ARRAY).ToArray();
        byte[]? rgb_decrypted_contents = null;
        using (var aes = Aes.Create())
        {
            aes.Key = key;
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.None;
            // decrypt contents
            using var decryptor = aes.CreateDecryptor();
            rgb_decrypted_contents = decryptor.TransformFinalBlock(rgb_encrypted_contents, 0, rgb_encrypted_contents.Length);
        }

        if (rgb_decrypted_contents.Length != BLOCK_COUNT * BLOCK_LEN)
        {
            return null;
        }

        byte[]? rgb_comp_id = _computerId?.Compress();
        if (rgb_comp_id == null)
        {
            return null;
        }

        // do the xor dance
        for (int segment = 0; segment < 2; segment++)
        {
            // Both 8-byte halves of the decrypted block are XORed with the first 8 bytes of this
            // computer's compressed id. A key made for another computer therefore yields bytes
            // that fail the checks below.
            for (int i = 0; i < 8; i++)
            {
                int thisEntry = 8 * segment + i;
                byte e = rgb_decrypted_contents[thisEntry];
                byte c = rgb_comp_id[i];
                rgb_decrypted_contents[thisEntry] = (byte)(e ^ c);
            }
        }

        // check our shorts compare
        short us0 = BitConverter.ToInt16(rgb_decrypted_contents, 0);
        short us1 = BitConverter.ToInt16(rgb_decrypted_contents, 2);
        short us2 = BitConverter.ToInt16(rgb_decrypted_contents, 4);
        // The first short must match the next two shorts under fixed XOR masks. This gives a quick
        // structural check before the computer id comparison.
        if (us0 != (us1 ^ 0x25A5)) 
        { 
            return null; 
        }

        if (us0 != (us2 ^ 0x0307))
        {
            return null; 
        }

        // check our computer Id

        string compId = (new ComputerId(rgb_decrypted_contents.Skip(6).Take(9).ToArray())).ToString();
        if (_computerId == null || !_computerId.MatchesId(compId))
        {
            return null;
        }

        // check checksum
        byte checksum2 = rgb_decrypted_contents[0x0F];
        // Byte 15 holds the 8-bit checksum of bytes 0 to 14.
        if (Shake2UpBiatch(rgb_decrypted_contents, OFFLN_ALLBYTECOUNT * 8) != checksum2)
        {
            return null; 
        }
        
        // make sure the rev in there makes sense
        byte[] rgb_file_version = listByte.Skip(BLOCK_COUNT*BLOCK_LEN).ToArray();
        byte[] rgb_file_ver_xor = new byte[4];
        for (int i = 0; i < 4; i++)
        {
            byte e = rgb_file_version[i];
            byte c = rgb_comp_id[i];
            rgb_file_ver_xor[i] = (byte)(e ^ c);
        }

        var iMajor = BitConverter.ToInt16(rgb_file_ver_xor, 0);
        var iMinor = BitConverter.ToInt16(rgb_file_ver_xor, 2);
        
        var registrySettings = new RegistrySettings
        {
            LicenseKey = licenseKey,
            LicenseName = licenseName,
            PayloadVersion = new Version(iMajor, iMinor)
        };
        registrySettings.SetComputerId(compId);
        // The first short also carries the packed feature level pair. For example, 427 gives
        // feature level 4 and Super Star 72.
        registrySettings.FeatureLevel = new FeatureLevelPair(us0);

        return registrySettings;
    }

    // checks to see that the registry is set the way it should be; grabs registry settings
    private void DowloadRegistrySettings(bool force)
    {
        // Loads at most once unless forced. The flag is set before reading, so a failed read is
        // not retried on each property access.
        if (!force && _downloaded)
        {
            return;
        }

        if (!OperatingSystem.IsWindows())
        {
            return;
        }

        _downloaded = true;
        // A missing Activation subkey leaves FeatureLevel at its earlier value and records the
        // missing-key code.
        using(RegistryKey? subKey = Registry.CurrentUser.OpenSubKey(RALLEREXRegistry.SharedSubKeyName(@"Activation")))
        {
            if (subKey != null)
            {
                LicenseKey = subKey.GetValue("KEY") as string ?? string.Empty;
                LicenseName = subKey.GetValue("NAME") as string ?? string.Empty;
                string authTokenStr = subKey.GetValue("ATOK") as string ?? string.Empty;

                // An empty or invalid token yields NotActivated. The failure reason lands in
                // ActivationIssue.
                var registrySettings = ParseValidateRegistrySettings(authTokenStr, LicenseName, LicenseKey);
                FeatureLevel = registrySettings.FeatureLevel();
                SuperStarFeatureLevel = registrySettings.SuperStarFeatureLevel();
                // That method reads FeatureLevelName, which calls back into this method. The call
                // returns at once because the flag is already set.
                OutputFeatureLevelToRegistry();
            }
            else
            {
                ActivationIssue = ACTIVATION_ISSUE_NO_REGISTRY_KEY;
            }
        }
    }

    private FeatureLevelPair ParseValidateRegistrySettings(string authToken, string licenseName, string licenseKey)
    {
        // Every early return hands back this NotActivated pair, so only a token that passes every
        // check grants a level.
        var returnValue = new FeatureLevelPair(EnumFeatureLevel.NotActivated, EnumSuperStarFeatureLevel.NotApprovedSuperStar);
        var registrySettings = Decrypt(authToken);
        if (registrySettings.ActivationIssue() != ACTIVATION_ISSUE_NONE)
        {
            ActivationIssue = registrySettings.ActivationIssue();
            return returnValue;
        }

        // With false passed, this only clears both beta flags.
        CheckBetaLevel(false, registrySettings);
        
        // "reg" values are authoritative in this funky two-way key system
        if (!registrySettings.LicenseKey.Equals(licenseKey, StringComparison.Ordinal))
        {
            ActivationIssue = ACTIVATION_ISSUE_UNEXPECTED_LICENSE_KEY;
            return returnValue;
        }
        if (!registrySettings.LicenseName.Equals(licenseName, StringComparison.Ordinal))
        {
            ActivationIssue = ACTIVATION_ISSUE_UNEXPECTED_LICENSE_NAME;
            return returnValue;
        }
        if (!ThisComputerMatchesId(registrySettings.GetComputerId()))
        {
            ActivationIssue = ACTIVATION_ISSUE_UNEXPECTED_COMP_ID;
            return returnValue;
        }
        
        try
        {
            var dotNetVersion = GetExecutingFileVersion();
            // A token allows the running major version up to its own. Within the same major, it
            // allows minors up to its own. For example, a 5.3 token accepts a running 5.3 but
            // rejects 5.4 and 6.0.
            if (dotNetVersion == null || registrySettings.PayloadVersion == null || dotNetVersion.Major > registrySettings.PayloadVersion.Major)
            {
                ActivationIssue = ACTIVATION_ISSUE_UNEXPECTED_MAJOR_VERSION;
                return returnValue;
            }
            if (dotNetVersion.Major == registrySettings.PayloadVersion.Major && dotNetVersion.Minor > registrySettings.PayloadVersion.Minor)
            {
                ActivationIssue = ACTIVATION_ISSUE_UNEXPECTED_MINOR_VERSION;
                return returnValue;
            }
        }
        catch (Exception)
        {
            ActivationIssue = ACTIVATION_ISSUE_GET_MODULE_INSTANCE;
            return returnValue;
        }

        EnumFeatureLevel fl = registrySettings.FeatureLevel?.FeatureLevel() ?? returnValue.FeatureLevel();
        EnumSuperStarFeatureLevel sl = registrySettings.FeatureLevel?.SuperStarFeatureLevel() ?? returnValue.SuperStarFeatureLevel();
        // Levels below LessThanBasic, including NotActivated, are refused.
        if (fl < EnumFeatureLevel.LessThanBasic)
        {
            ActivationIssue = ACTIVATION_ISSUE_LESS_THAN_BASIC;
            return returnValue;
        }

        // Rounds any raw value down to the nearest named level at or below it, which relies on the
        // enum values being in ascending order. For example, a value between Elite and
        // EliteRestricted becomes Elite.
        if (fl < EnumFeatureLevel.Basic)
        {
            fl = EnumFeatureLevel.LessThanBasic;
        }
        else if (fl < EnumFeatureLevel.Elite)
        {
            fl = EnumFeatureLevel.Basic;
        }
        else if (fl < EnumFeatureLevel.EliteRestricted)
        {
            fl = EnumFeatureLevel.Elite;
        }
        else if (fl < EnumFeatureLevel.XMas)
        {
            fl = EnumFeatureLevel.EliteRestricted;
        }
        else
        {
            fl = EnumFeatureLevel.XMas;
        }

        // Super Star values are rounded down the same way. Anything below TestOnly becomes
        // NotApprovedSuperStar.
        if (sl < EnumSuperStarFeatureLevel.TestOnly)
        {
            sl = EnumSuperStarFeatureLevel.NotApprovedSuperStar;
        }
        else if (sl < EnumSuperStarFeatureLevel.TwentyTwentyTwo)
        {
            sl = EnumSuperStarFeatureLevel.TestOnly;
        }
        else if (sl < EnumSuperStarFeatureLevel.TwentyTwentyFour)
        {
            sl = EnumSuperStarFeatureLevel.TwentyTwentyTwo;
        }
        else if (sl < EnumSuperStarFeatureLevel.TwentyTwentyFive)
        {
            sl = EnumSuperStarFeatureLevel.TwentyTwentyFour;
        }
        else if (sl < EnumSuperStarFeatureLevel.TwentyTwentySix)
        {
            sl = EnumSuperStarFeatureLevel.TwentyTwentyFive;
        }
        else if (sl < EnumSuperStarFeatureLevel.TwentyTwentyEightBeta)
        {
            sl = EnumSuperStarFeatureLevel.TwentyTwentySix;
        }
        else if (sl < EnumSuperStarFeatureLevel.TwentyTwentyEight)
        {
            sl = EnumSuperStarFeatureLevel.TwentyTwentyEightBeta;
        }
        else if (sl < EnumSuperStarFeatureLevel.TwentyTwentyEightApproved)
        {
            sl = EnumSuperStarFeatureLevel.TwentyTwentyEight;
        }
        else if (sl < EnumSuperStarFeatureLevel.TwentyTwentyNineBeta)
        {
            sl = EnumSuperStarFeatureLevel.TwentyTwentyEightApproved;
        }
        else if (sl < EnumSuperStarFeatureLevel.TwentyTwentyNine)
        {
            sl = EnumSuperStarFeatureLevel.TwentyTwentyNineBeta;
        }
        else
        {
            sl = EnumSuperStarFeatureLevel.TwentyTwentyNine;
        }

        return new FeatureLevelPair(fl, sl);
    }

    private void CheckBetaLevel(bool shouldCheck, RegistrySettings registrySettings)
    {
        // ignore for completely released versions of software; support for beta messaging for desktop app
        _betaVersionBumped = false;
        _betaFeatureLevelBumped = false;

        if (!shouldCheck)
        {
            return;
        }
        // Proceeds only when a fixed marker string is present under the Activation subkey.
        if (RALLEREXRegistry.GetStringValue(RALLEREXRegistry.SharedSubKeyName(@"Activation"), "BETEND") != "2024-02-01")
        {
            return;
        }

        var dt = DateTime.Now;
        if (dt > AssemblyConstants.BetaEndDate)
        {
            // Once the beta has ended, the marker is overwritten, so later runs return at the
            // check above.
            RALLEREXRegistry.SetStringValue(RALLEREXRegistry.SharedSubKeyName(@"Activation"), "BETEND", "1776-07-04");
        }
        else if (dt >= AssemblyConstants.BetaStartDate && registrySettings.PayloadVersion != null && registrySettings.FeatureLevel != null)
        {
            // Payload versions 3.12 and later in major 3, all of 4 and 5, and 6.0 are raised to
            // 6.1. Only those below major 6 count as a version bump.
            if (registrySettings.PayloadVersion is { Major: 3, Minor: >= 12 }
                || registrySettings.PayloadVersion is { Major: 4 or 5 }
                || registrySettings.PayloadVersion is { Major: 6, Minor: 0 })
            {
                if (registrySettings.PayloadVersion is { Major: < 6 })
                {
                    BetaVersionBumped = true;
                }
                
                registrySettings.PayloadVersion = new Version(6, 1);
            }

            // Only the EliteRestricted level sets the feature flag. That flag on its own enables
            // SupportsIntensityBlobs.
            if (registrySettings.FeatureLevel.FeatureLevel() == EnumFeatureLevel.EliteRestricted)
            {
                BetaFeatureLevelBumped = true;
            }
        }
    }

    private bool SupportsThisFeatureLevel(EnumFeatureLevel featureLevel)
    {
        DowloadRegistrySettings(false);
        // Ordinal comparison: any level at or above the required one passes.
        return FeatureLevel >= featureLevel;
    }

    private void OutputFeatureLevelToRegistry()
    {
        if (!OperatingSystem.IsWindows())
        {
            return;
        }

        try
        {
            // Publishes the level names under the "out" subkey and the running version under
            // Activation, for other programs to read. Any failure, including a missing version, is
            // logged and not thrown.
            string str = FeatureLevelName;
            RALLEREXRegistry.SetStringValue(RALLEREXRegistry.SharedSubKeyName("out"), "BUILD", str);
            str = SuperStarFeatureLevelName;
            RALLEREXRegistry.SetStringValue(RALLEREXRegistry.SharedSubKeyName("out"), "SUPERSTAR", str);

            var ver = GetExecutingFileVersion() ?? throw new InvalidOperationException();
            RALLEREXRegistry.SetIntegerValue(RALLEREXRegistry.SharedSubKeyName("Activation"), "MAJV", ver.Major);
            RALLEREXRegistry.SetIntegerValue(RALLEREXRegistry.SharedSubKeyName("Activation"), "MINV", ver.Minor);
            RALLEREXRegistry.SetIntegerValue(RALLEREXRegistry.SharedSubKeyName("Activation"), "REV", ver.Revision);
        }
        catch (Exception)
        {
            _logger.LogWarning("can't set registry.  pat is a terrible programmer and doesn't test on Macs.");
        }
    }

    private class FeatureLevelPair
    {
        private readonly EnumFeatureLevel _featureLevel;
        private readonly EnumSuperStarFeatureLevel _superStarFeatureLevel;

        public FeatureLevelPair(EnumFeatureLevel fl, EnumSuperStarFeatureLevel superStarFeatureLevel)
        {
            _featureLevel = fl;
            _superStarFeatureLevel = superStarFeatureLevel;
        }

        /// <summary>
        /// Unpacks a decimal: hundreds and above give the feature level, and the last two digits,
        /// swapped, give the Super Star level. For example, 1027 gives feature level 10 and Super
        /// Star 72.
        /// </summary>
        public FeatureLevelPair(int s)
        {
            // the high number is the feature level

            int hi;
            int lo;
            hi = s / 100;
            lo = s % 100;

            // swap the low digits 
            int a = lo % 10;
            int b = (((lo % 100) - a) / 10);
            int c = 10 * a + b;

            _featureLevel = (EnumFeatureLevel)hi;
            _superStarFeatureLevel = (EnumSuperStarFeatureLevel)c;
        }


        public EnumFeatureLevel FeatureLevel() => _featureLevel;

        public EnumSuperStarFeatureLevel SuperStarFeatureLevel() => _superStarFeatureLevel;

        // reverse the operation above and turn this into a 4-digit number
        public short ToShort()
        {
            int a = (int)SuperStarFeatureLevel() % 10;
            int b = (int)SuperStarFeatureLevel() % 100 - a;
            b /= 10;
            int c = 10 * a + b;
            int d = 100 * (int)FeatureLevel() + c;
            return (short)d;
        }
    }

    /// <summary>
    /// Holds the fields decoded from one token or offline key, plus the first issue met while
    /// decoding them.
    /// </summary>
    private class RegistrySettings
    {
        // The conditions under which we are allowed to play RALLEREX
        private int _activationIssue;

        // The most-recently used License Key from the registration process
        public string LicenseKey { get; set; }

        // The most-recently-used License Name from the registration process
        public string LicenseName { get; set; }

        // Computer Id
        private string _computerId;

        public string GetComputerId() => _computerId;

        public void SetComputerId(string p) => _computerId = p;

        // the most-recently-used Payload Feature Level from the registration process
        public FeatureLevelPair? FeatureLevel { get; set; }

        public Version? PayloadVersion { get; set; }

        public int ActivationIssue() => _activationIssue;

        // we retain the first reasons the computer cannot be activated
        public void SetActivationIssue(int x)
        {
            // The same first-wins rule as the outer ActivationIssue setter.
            if (x == ACTIVATION_ISSUE_NONE || _activationIssue == ACTIVATION_ISSUE_NONE)
            {
                _activationIssue = x;
            }
        }

        public RegistrySettings()
        {
            _activationIssue = ACTIVATION_ISSUE_NONE;
            LicenseKey = String.Empty;
            LicenseName = String.Empty;
            _computerId = String.Empty;
            PayloadVersion = null;
            // A null FeatureLevel marks settings that produced no level. EncodeRegistrySettings
            // refuses to build a token from them.
            FeatureLevel = null;
        }
    }
}
