/*
 * Checks the paths SharedInformation derives: by default they sit under the user's local
 * application data, and a PathUserSetting value replaces the main root but not GetAppDataRoot1's
 * folder.
 */
using System;

using Xunit;

using Norroto.ImpMasterBat.Smartcat.MyApplication;

public class SharedInformationTests
{
    private static readonly string LocalData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

    [Fact]
    public void PathsDefaultToTheLocalApplicationData()
    {
        var sInfo = new SharedInformation();
        // Parts are joined with a backslash, so expected values are built the same way rather than
        // with Path.Combine.
        string root = LocalData + "\\GaldenexSystem\\SmartCat2";
        Assert.Equal(root, sInfo.GetAppDataRoot());
        Assert.Equal(LocalData + "\\GaldenexSystem\\SlipPrintSystem", sInfo.GetAppDataRoot1());
        Assert.Equal(root, sInfo.GetAppDataRoot2());
        Assert.Equal(root + "\\UserSetting", sInfo.GetUserSettingPath());
        Assert.Equal(root + "\\CsvWork\\Import_CsvWork.csv", sInfo.GetCsvImpWorkFilePath());
        // Directory paths end with a backslash, while root and file paths do not.
        Assert.Equal(root + "\\BarCodeImage\\", sInfo.GetBarcodeImageWorkDirPath());
        Assert.Equal(root + "\\MasterPack\\", sInfo.GetMasterPackWorkDirPath());
        // BaseDirectory and the file name are joined with no separator, which holds only when
        // BaseDirectory ends in one.
        Assert.Equal(AppDomain.CurrentDomain.BaseDirectory + "SmartCat.Config.xml", sInfo.GetAppConfigFilePath());
    }

    [Fact]
    public void PathUserSettingIsTheRootWithoutTrailingBackslashes()
    {
        var sInfo = new SharedInformation();
        // The value ends in two backslashes, both dropped, and every derived path is built from
        // the trimmed root.
        sInfo.PathUserSetting = "D:\\Data\\\\";
        Assert.Equal("D:\\Data", sInfo.GetAppDataRoot());
        Assert.Equal("D:\\Data", sInfo.GetAppDataRoot2());
        Assert.Equal(LocalData + "\\GaldenexSystem\\SlipPrintSystem", sInfo.GetAppDataRoot1());
        Assert.Equal("D:\\Data\\UserSetting", sInfo.GetUserSettingPath());
        Assert.Equal("D:\\Data\\CsvWork\\Import_CsvWork.csv", sInfo.GetCsvImpWorkFilePath());
        Assert.Equal("D:\\Data\\MasterPack\\", sInfo.GetMasterPackWorkDirPath());
    }
}
