/*
 * Result codes for saving payload data, with OK as zero followed by disk-full and other failures.
 */
namespace Util
{
    /// <summary>
    /// 디비 페이로드 데이터 저장        
    /// </summary>
    public enum EPAYLOAD_SAVE_RTN_TYPE
    {
        OK = 0,
        DiskFull,           // 디스크 풀용량    
        OtherError,         // 기타오류 
    }
}
