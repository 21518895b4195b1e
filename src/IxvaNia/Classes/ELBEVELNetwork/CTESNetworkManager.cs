using System;
using System.Windows.Forms;
using DraroVia;
using DraroVia.ELBEVELComponents;
using DraroVia.ELBEVELWindowsForm;
using DraroVia.ELBEVELUtilities;
using IxvaNia.Classes.ELBEVELGameClientManager;
using IxvaNia.Classes.ELBEVELConfiguration;
using Newtonsoft.Json.Linq;

namespace IxvaNia.Classes.ELBEVELNetwork
{
    class CTESNetworkManager : CTESGenericSingleton<CTESNetworkManager>
    {
        // 다운로드 컴포넌트
        private CTESDownloadComponent _downloadComponent = new CTESDownloadComponent();

        // 원격 라우터 정보
        private FTESRemoteRouterInfo _remoteRouterInfo;

        // 다운로드 완료 이벤트 액션
        Action<FTESDownloadCompleteData> _downloadCompleteAction;

        public void InitializeManager(DraroVia.ELBEVELComponents.ELBEVELDownloadModes.ETESDownloadMode downloadMode)
        {
            if (_downloadComponent != null)
            {
                _downloadComponent.InitComponent(downloadMode);

                // 다운로드 파일 변경 조건 바인딩
                _downloadComponent.SetNotifyAction_DownloadFileChanged(OnEvent_DownloadFileChanged);

                // 다운로드 진행도 변경 조건 바인딩
                _downloadComponent.SetNotifyAction_DownloadProgress(OnEvent_DownloadProgressChanged);

                // 다운로드 완료 카운트 변경 조건 바인딩
                _downloadComponent.SetNotifyAction_DownloadCompleteCountChanged(OnEvent_DownloadCompleteCountChanged);

                // 다운로드 완료 이벤트 조건 바인딩
                _downloadComponent.SetNotifyAction_DownloadComplete(OnEvent_DownloadComplete);
            }
        }

        public void FinalizeManager()
        {
            if (_downloadComponent != null)
            {
                _downloadComponent.ClearComponent();
            }
        }

        // 리모트 라우터 인포 정보 파싱
        public bool ParseRemoteRouterInfo(string jsonText)
        {
            // 인풋 타입 검사
            if (String.IsNullOrEmpty(jsonText) == true)
            {
                return false;
            }

            // jsonText 내의 특수 문자 제거
            jsonText = jsonText.Replace("\r", "");
            jsonText = jsonText.Replace("\n", "");
            jsonText = jsonText.Replace("\t", "");

            try
            {
                // json 객체로 파싱
                JObject parseJsonData = JObject.Parse(jsonText);

                // cdn 주소 가져오기
                string cdnAddress = ELBEVELUtils.RemoveLastCharacterFromString(parseJsonData["cdn"].ToString(), '/');

                // auth 주소 가져오기
                string authAddress = ELBEVELUtils.RemoveLastCharacterFromString(parseJsonData["auth"].ToString(), '/');

                // login 주소 가져오기
                string loginAddress = ELBEVELUtils.RemoveLastCharacterFromString(parseJsonData["login"].ToString(), '/');

                // 리모트 라우터 정보 세팅
                SetRemoteRouterInfos(cdnAddress, authAddress, loginAddress);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // 리모트 라우터 정보 세팅
        public void SetRemoteRouterInfos(string cdn, string auth, string login)
        {
            _remoteRouterInfo._cdn = cdn;
            _remoteRouterInfo._auth = auth;
            _remoteRouterInfo._login = login;
        }

        // 리모트 주소 정보 중 cdn 서버 주소 가져오기
        public string GetRemoteCDNAddress()
        {
            return _remoteRouterInfo._cdn;
        }

        // 리모트 주소 정보 중 auth 서버 주소 가져오기
        public string GetRemoteAuthAddress()
        {
            return _remoteRouterInfo._auth;
        }

        // 리모트 주소 정보 중 login 서버 주소 가져오기
        public string GetRemoteLoginAddress()
        {
            return _remoteRouterInfo._login;
        }

        /// <summary>
        /// 다운로드 문자열
        /// </summary>
        public void StartDownloadString(FTESDownloadStringInfo downloadStringAttribute)
        {
            if (_downloadComponent != null)
            {
                // 다운로드 완료 이벤트 바인딩
                _downloadCompleteAction = downloadStringAttribute._downloadCompleteAction;

                // 다운로드 시작
                _downloadComponent.StartDownloadString(downloadStringAttribute);
            }
        }

        /// <summary>
        /// 다운로드 파일 시작
        /// </summary>
        public void StartDownloadFile(FTESDownloadAttribute downloadAttribute, Action<FTESDownloadCompleteData> downloadCompleteAction)
        {
            // 다운로드 데이터 연동
            FTESDownloadFileInfo downloadInfo = new FTESDownloadFileInfo();
            downloadInfo._downloadAttributes = new System.Collections.Generic.List<FTESDownloadAttribute>();
            downloadInfo._downloadAttributes.Add(downloadAttribute);
            downloadInfo._downloadCompleteAction = downloadCompleteAction;

            // 다운로드 시작
            StartDownloadFile(downloadInfo);

        }

        /// <summary>
        /// 다운로드 파일 시작
        /// </summary>
        public void StartDownloadFile(FTESDownloadFileInfo downloadInfo)
        {
            if (_downloadComponent != null)
            {
                // 다운로드 완료 이벤트 바인딩
                _downloadCompleteAction = downloadInfo._downloadCompleteAction;

                // 다운로드 시작
                _downloadComponent.StartDownloadFile(downloadInfo._downloadAttributes);
            }
        }

        /// <summary>
        /// 다운로드 파일명 변경 이벤트 처리
        /// </summary>
        private void OnEvent_DownloadFileChanged(string filename)
        {
            // 만약, 게임 실행 중이면, 체크 루틴을 처리하지 않음
            if (CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient == true)
            {
                return;
            }

            // 작업 진행 문구 설정
            CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressSubContext(filename, true);
        }

        /// <summary>
        /// 다운로드 진행율 변경 이벤트 처리
        /// </summary>
        private void OnEvent_DownloadProgressChanged(FTESDownloadProgressData downloadProgressData)
        {
            // 만약, 게임 실행 중이면, 체크 루틴을 처리하지 않음
            if (CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient == true)
            {
                return;
            }

            // 작업 진행 시간 설정
            CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressTime(downloadProgressData._bytesReceived, downloadProgressData._totalSeconds);

            // 작업 진행도 설정
            CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressBar(downloadProgressData._progressPercentage);
        }

        /// <summary>
        /// 다운로드 카운트 변경 이벤트 처리
        /// </summary>
        private void OnEvent_DownloadCompleteCountChanged(int currentCount, int maximumCount)
        {
            // 만약, 게임 실행 중이면, 체크 루틴을 처리하지 않음
            if (CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient == true)
            {
                return;
            }

            // 작업 진행 프로세스 설정
            CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressCount(currentCount, maximumCount);

            // 작업 진행 퍼센테이지 설정
            CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressPercentage((int)((float)currentCount / maximumCount * 100f));

        }

        /// <summary>
        /// 다운로드 프로세스 완료 처리
        /// </summary>
        private void OnEvent_DownloadComplete(FTESDownloadCompleteData downloadCompleteData)
        {
            // 다운로드 완료 이벤트 호출
            ELBEVELUtils.SafeInvoke(_downloadCompleteAction, downloadCompleteData);
        }
    }
}
