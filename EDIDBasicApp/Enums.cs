/*
 * Defines the fixed value sets for DPI kinds, file and EDID write outcomes, and the basic or
 * advanced application mode.
 */
namespace EDIDBasicApp;

#region 枚举

internal enum DpiType
{
    Effective = 0,
    Angular = 1,
    Raw = 2,
}

internal enum WriteFileActionResult
{
    Completed = 0,// 写文件完成
    Cancel = 1,// 写文件取消
}

public enum WriteEdidActionResult
{
    Completed = 0,// 写EDID完成
    IllegalValueError = 1,// 输入的值效验非法
    CommunicationError = 2,// 与EDID设备通讯失败
}

internal enum ApplicationModeType
{
    Basic = 0,// 基础模式
    Advanced = 1,// 高级模式
}

#endregion
