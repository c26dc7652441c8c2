/*
 * Holds the Korean prompt texts shown during version checks, downloads, updates and unpacking as
 * compile-time constants, so their values are copied into calling code when it is compiled.
 */
using UnityEngine;

public class CSLanguage {
    public const string TIP_LOADING_VERSION_FILE="버전 파일로드 중...";
    public const string TIP_ISLOADING="로드 중...";
    public const string LOAD_FILE_ERROR = "다운로드 실패!";
	
	//弹出提示用//
	public const string TIP_PROMPT="TIP";
	public const string TIP_RELOAD="다시 시도";
	public const string TIP_EXIT="나가기";
	public const string TIP_SURE="확인";
	public const string TIP_LOAD="다운로드";
	/// <summary>
	/// Expects four format arguments, {0} through {3}; string.Format throws if fewer are passed.
	/// </summary>
	public const string TIP_LOADING_FILES="로딩중:{0}({1})({2}/{3})";
	/// <summary>
	/// {2:F2} needs a number and prints two decimals, so a speed of 1.5 shows as 1.50 before mb/s.
	/// </summary>
	public const string TIP_LOADING_FILES_FORMAT="로딩중:({0}/{1}) {2:F2}mb/s";

	
    public const string TIP_LOADVERSION_ERROR="다운로드 버전이 일치하지 않습니다";

    public const string TIP_SERVER_LINK_ERROR="서버연결 실패，네트워크 환경을 확인해 주세요";

    #region wifi提示
    public const string TIP_NOWIFI_LOAD_TIP = "LTE에서 다운로드를 하실 경우 요금제에 따라 ,데이터 사용 및 추가요금이 발생이 될 수있습니다?";
    #endregion
    public const string TIP_PREPARE_LOAD = "업데이트 준비 중...";

    public const string TIP_UNPACK = "압축 풀기:>";
    public const string TIP_UNPACK_COMPLETE = "압축해제\u00A0완료!!!";
    public const string TIP_CREATE_ROLE_FINISH_FILI = "캐릭터생성 및 접속시 ";
    public const string TIP_CREATE_ROLE_FINISH_FILI_ENTITY = "5000귀속황금 획득 ";
}
