using System;

namespace Norroto.ImpMasterBat.Smartcat.MyApplication
{
public class SharedInformation : Norroto.West.Core.MyApplication.SharedInformationBase
{
    //定数定義
    public const string APP_DATA_COMPANY = "\\GaldenexSystem";
    public const string APP_DATA_SYSTEM1 = "\\SlipPrintSystem";
    public const string APP_DATA_SYSTEM2 = "\\SmartCat2";
    public const string APP_DATA_SYSTEM_EX = "\\ExSPS";

    public const string APP_DATA_USER_SETTING = "\\UserSetting";
    /// <summary>
    /// This resolves to "\GaldenexSystem\SmartCat2\UserSetting".
    /// </summary>
    public const string USER_SETTING_DIR = APP_DATA_COMPANY + APP_DATA_SYSTEM2 + APP_DATA_USER_SETTING;

    public const string APP_CSV_WORK_DIR = "\\CsvWork";

    public const string APP_CSV_WORK_FILE = "Import_CsvWork.csv";
    //バーコード印刷イメージワーク
    public const string BARCODE_IMAGE_WORK_DIR = "\\BarCodeImage";
    //仕訳表ワーク
    public const string MASTERPACK_WORK_DIR = "\\MasterPack";

    public const string APP_CONFIG_FILE = "SmartCat.Config.xml";

    //識別用
    private string _dbUserName;
    private string _dbPassWord;
    private string _dbName;
    private string _dbUserName_Nomal;
    private string _dbAddress;
    private string _dbPort;

    //Debug時などに使用するExeの置き場ディレクトリ
    private string _applicationFolderPath;

    //SmartCatSPかどうか
    private bool _isSpMode;


    //SmartCatExSPSか
    private bool _isExSps;

    /// <summary>
    ///     ＤＢ種別
    /// </summary>
    /// <value></value>
    public string DbType
    {
        get { return _dbType; }
        set { _dbType = value; }
    }

    /// <summary>
    ///     初期化処理
    /// </summary>
    public SharedInformation()
    {
        this._myPostgres = null;
        this._myOracle = null;
        this._myExHandler = null;

        this._pathUserSetting = "";
        this._dbUserName = "";
        this._dbPassWord = "";
        this._dbName = "";
        this._dbUserName_Nomal = "";
        this._dbAddress = "";
        this._dbPort = "";
        this._applicationFolderPath = "";
        this._isSpMode = false;
        this._isExSps = false;
        // The mode comes from the executable's file name, compared without regard to case. A name
        // ending in "sp.exe" selects SP mode.
        if (System.Windows.Forms.Application.ExecutablePath.ToLower().EndsWith("sp.exe"))
        {
            //SmartCatSPの起動
            this._isSpMode = true;
        }
        else
        {
            //SmartCatSPの起動ではない
            this._isSpMode = false;
        }

        // A name ending in "ex.exe" selects ExSPS. No name can end in both "sp.exe" and "ex.exe",
        // so at most one of the two flags is true.
        if (System.Windows.Forms.Application.ExecutablePath.ToLower().EndsWith("ex.exe"))
        {
            //SmartCatExSPSの起動
            this._isExSps = true;
        }
        else
        {
            //SmartCatExSPSの起動ではない
            this._isExSps = false;
        }
    }


    /// <summary>
    ///     ＤＢ種別
    /// </summary>
    private string _dbType;

    //--------------------------------------------------------------------------
    // Common variables and ready to use instances
    // 使用共有変数 ＆ 利用準備済みインスタンス
    //--------------------------------------------------------------------------
    /// <summary>
    ///     データベース操作クラスへの参照を保持
    /// </summary>
    private Norroto.ImpMasterBat.Smartcat.DataAccess.MyPostgresManager _myPostgres;
    /// <summary>
    ///     データベース操作クラスへの参照を保持
    /// </summary>
    private Norroto.ImpMasterBat.Smartcat.DataAccess.MyOracleManager _myOracle;
    /// <summary>
    ///例外ハンドラクラスへの参照を保持
    /// </summary>
    private Norroto.ImpMasterBat.Smartcat.Errors.ExceptionHandlerEx _myExHandler;

    /// <summary>
    /// データベース操作クラスを返す。
    /// 外部からデータベース操作クラスを設定する場合は、
    /// <see cref="Norroto.West.Core.MyApplication.SharedInformationBase.MyDatabase"/>にも値を設定してください
    /// </summary>
    /// <value></value>
    public Norroto.ImpMasterBat.Smartcat.DataAccess.MyPostgresManager MyPostgres
    {
        get { return this._myPostgres; }
        set
        {
            this._myPostgres = value;
            // The base-class MyDatabase is set as well, so code using the base class sees the same
            // manager as this property.
            this.MyDatabase = value;
        }
    }


    /// <summary>
    /// データベース操作クラスを返す。
    /// 外部からデータベース操作クラスを設定する場合は、
    /// <see cref="Norroto.West.Core.MyApplication.SharedInformationBase.MyDatabaseSecond"/>にも値を設定してください
    /// </summary>
    /// <value></value>
    public Norroto.ImpMasterBat.Smartcat.DataAccess.MyOracleManager MyOracle
    {
        get { return this._myOracle; }
        set
        {
            this._myOracle = value;
            // The base-class MyDatabaseSecond is set as well, so both views hold the same Oracle
            // manager.
            this.MyDatabaseSecond = value;
        }
    }

    /// <summary>
    ///     例外処理クラスを返す
    /// </summary>
    /// <value></value>
    public new Norroto.ImpMasterBat.Smartcat.Errors.ExceptionHandlerEx MyExHandler
    {
        get { return this._myExHandler; }
        set
        {
            this._myExHandler = value;
            // The base handler is updated too, so error handling through the base class uses this
            // same instance.
            base.MyExHandler = value;
        }
    }

    /// <summary>
    /// ユーザ別設定ファイル格納フォルダ
    /// </summary>
    private string _pathUserSetting;

    /// <summary>
    /// ユーザ別設定ファイル格納フォルダを返す
    /// </summary>
    public string PathUserSetting
    {
        get { return this._pathUserSetting; }
        set
        {
            // Trailing backslashes are trimmed because the path constants start with "\" and would
            // otherwise double it. A null value would throw here.
            this._pathUserSetting = value.TrimEnd('\\');
        }
    }


    /// <summary>
    ///     共有アプリケーションデータのルートフォルダのパス
    /// </summary>
    /// <returns></returns>
    public override string GetAppDataRoot()
    {
        // A null or empty setting falls back to local application data plus
        // \GaldenexSystem\SmartCat2. Any other value is used as the root exactly as stored.
        if (string.IsNullOrEmpty(this.PathUserSetting))
        {
            //いままでの通りマイドキュメント配下
            return Norroto.West.Core.Utility.SharedApplication.GetSpFolderLocalApplicationData() + APP_DATA_COMPANY + APP_DATA_SYSTEM2;
        }
        else
        {
            //InIの設定値を使用する
            return PathUserSetting;
        }
    }

    /// <summary>
    ///     共有アプリケーションデータのルートフォルダ1のパス
    /// </summary>
    /// <returns></returns>
    public string GetAppDataRoot1()
    {
        //転送のディレクトリを使用
        //（SPSのConfigのあるディレクトリを参照しているので、previewの設定を見に来ます）
        return Norroto.West.Core.Utility.SharedApplication.GetSpFolderLocalApplicationData() + APP_DATA_COMPANY + APP_DATA_SYSTEM1;
    }

    /// <summary>
    ///     共有アプリケーションデータのルートフォルダ2のパス
    /// </summary>
    /// <returns></returns>
    public string GetAppDataRoot2()
    {
        // Unlike GetAppDataRoot, the default here switches to the ExSPS folder when the program
        // was started as ExSPS.
        if (string.IsNullOrEmpty(this.PathUserSetting))
        {
            //いままでの通りマイドキュメント配下
            if (IsExSps)
            {
                //ExSPSの起動
                return Norroto.West.Core.Utility.SharedApplication.GetSpFolderLocalApplicationData() + APP_DATA_COMPANY + APP_DATA_SYSTEM_EX;
            }
            else
            {
                //ExSPSの起動でない
                return Norroto.West.Core.Utility.SharedApplication.GetSpFolderLocalApplicationData() + APP_DATA_COMPANY + APP_DATA_SYSTEM2;
            }
        }
        else
        {
            //InIの設定値を使用する
            return PathUserSetting;
        }
    }


    /// <summary>
    ///ユーザー個別設定ファイル保存先ディレクトリを返す
    /// </summary>
    /// <returns></returns>
    public override string GetUserSettingPath()
    {
        // For example, a root of "C:\Data" gives "C:\Data\UserSetting".
        return GetAppDataRoot() + APP_DATA_USER_SETTING;
    }

    /// <summary>
    ///設定の定義情報ファイルのパスを返す
    /// </summary>
    /// <returns></returns>
    public virtual string GetAppConfigFilePath()
    {
        // The file name is appended straight to BaseDirectory, which relies on BaseDirectory
        // ending with a separator.
        return System.AppDomain.CurrentDomain.BaseDirectory + APP_CONFIG_FILE;
    }

    /// <summary>
    /// ＤＢユーザー名
    /// </summary>
    /// <value></value>
    public string DbUserName
    {
        get { return _dbUserName; }
        set { _dbUserName = value; }
    }
    /// <summary>
    /// ＤＢパスワード
    /// </summary>
    /// <value></value>
    public string DbPassWord
    {
        get { return _dbPassWord; }
        set { _dbPassWord = value; }
    }
    /// <summary>
    /// ＤＢ使用データベース名
    /// </summary>
    /// <value></value>
    public string DbName
    {
        get { return _dbName; }
        set { _dbName = value; }
    }

    /// <summary>
    /// ＤＢユーザー名
    /// PostgreSQL_SmartCat用非管理者ユーザー
    /// </summary>
    /// <value></value>
    public string DbUserName_Nomal
    {
        get { return _dbUserName_Nomal; }
        set { _dbUserName_Nomal = value; }
    }

    /// <summary>
    /// ＤＢアドレス 入力
    /// </summary>
    /// <value></value>
    public string DbAddress
    {
        get { return _dbAddress; }
        set { _dbAddress = value; }
    }

    /// <summary>
    /// ＤＢポート番号 入力
    /// </summary>
    /// <value></value>
    public string DbPort
    {
        get { return _dbPort; }
        set { _dbPort = value; }
    }

    /// <summary>
    /// アプリケーション格納フォルダのパス
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    public string ApplicationFolderPath
    {
        get { return _applicationFolderPath; }
        set { _applicationFolderPath = value; }
    }

    /// <summary>
    ///csv取込作業ファイルパス(Import_CsvWork.csv)を返す
    /// </summary>
    /// <returns></returns>
    public string GetCsvImpWorkFilePath()
    {
        // For example, a root of "C:\Data" gives "C:\Data\CsvWork\Import_CsvWork.csv".
        return GetAppDataRoot() + APP_CSV_WORK_DIR + "\\" + APP_CSV_WORK_FILE;
    }

    /// <summary>
    ///バーコードイメージ作業ディレクトリパスを返す
    /// </summary>
    /// <returns></returns>
    public string GetBarcodeImageWorkDirPath()
    {
        return GetAppDataRoot() + BARCODE_IMAGE_WORK_DIR + "\\";
    }

    public string GetMasterPackWorkDirPath()
    {
        return GetAppDataRoot() + MASTERPACK_WORK_DIR + "\\";
    }


    /// <summary>
    /// True:DB種別Postgres, False: DB種別以外
    /// </summary>
    public bool IsPostgres
    {
        // A DB type of "1" means Postgres and "2" means Oracle, compared exactly. Any other value,
        // including empty, makes both IsPostgres and IsOracle false.
        get { return _dbType == "1"; }
    }
    /// <summary>
    /// True:DB種別Oracle, False: DB種別以外
    /// </summary>
    public bool IsOracle
    {
        get { return _dbType == "2"; }
    }

    /// <summary>
    /// True:SPMode, False: SPMode以外
    /// </summary>
    public bool IsSpMode
    {
        get { return this._isSpMode; }
    }

    /// <summary>
    /// True:ExSPSMode, False: ExSPSMode以外
    /// </summary>
    public bool IsExSps
    {
        get { return this._isExSps; }
    }
}
}
