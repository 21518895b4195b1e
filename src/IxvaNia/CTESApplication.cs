using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;

using DraroVia;
using DraroVia.ELBEVELWindowsForm;
using DraroVia.ELBEVELUtilities;

using IxvaNia.Classes.ELBEVELConfiguration;
using IxvaNia.Classes.ELBEVELGameClientManager;

namespace IxvaNia
{
    static class CTESApplication
    {
        /// <summary>
        /// 해당 애플리케이션의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // 애플리케이션 매니저를 정의합니다
            CTESApplicationManager.Instance.AwakeApplication();

            // 초기 커멘드 파라미터를 검색합니다
            CTESCommandManager.Instance.ParseCommands();

            // 게임 클라이언트 실행 확인
            if (CTESGameClientManager.Instance.IsAlreadyGameRunning() == true)
            {
                // 실행 중인 게임 프로세스 활성화
                CTESGameClientManager.Instance.FocusOnRunningGameProcess();

                // 애플리케이션 종료 처리
                return;
            }

            // 중복 실행된 처리 체크
            Process checkProcess = CTESUtilProcess.CheckForDuplicateRunningProcesses();
            if (checkProcess != null)
            {
                // 이미 실행되어 있는 프로세스 강제 활성화 처리
                CTESUtilProcess.FocusProcess(checkProcess);

                // 애플리케이션 종료 처리
                return;
            }

            // 강제 종료할 프로세스 이름 리스트 정의
            List<string> forceCloseProcessNameList = new List<string>();

            // 게임 런처 업데이터 프로세스 이름 추가
            forceCloseProcessNameList.Add(CTESGenericSingleton<CTESConfigurationManager>.Instance.GetGameLauncherUpdaterName());

            // 외부 UE4 도구 프로세스 이름 추가
            forceCloseProcessNameList.Add("SCUE4x64");

            // 외부 UE4 플러그인 프로세스 이름 추가
            forceCloseProcessNameList.Add("SC-Plugin for UE4");

            // 강제 종료 조건에 맞는지 모든 프로세스 검색
            foreach (string processName in forceCloseProcessNameList)
            {
                Process findProcess = CTESUtilProcess.CheckForAlreadyRunningProcess(processName);
                if (findProcess != null)
                {
                    // 만약, 조건에 맞는 프로세스가 있다면, 강제로 종료 시킨다
                    CTESUtilProcess.SafeKillProcess(findProcess);
                }
            }

            // 애플리케이션 시작
            StartApplication();
        }

        private static void StartApplication()
        {
            // Windows 폼 간의 이벤트를 처리하기 위해 전처리 수행
            Application.Idle += OnEvent_ApplicationStartup;

            // 애플리케이션 종료를 위한 이벤트 처리
            Application.ApplicationExit += OnEvent_ApplicationShutdown;

            Application.SetCompatibleTextRenderingDefault(true);
            Application.Run(CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>());
        }

        private static void OnEvent_ApplicationStartup(object sender, EventArgs e)
        {
            // 프로그램 시작 전 초기화 처리
            CTESApplicationManager.Instance.StartApplication();

            // 등록한 이벤트 제거
            Application.Idle -= OnEvent_ApplicationStartup;
        }

        private static void OnEvent_ApplicationShutdown(object sender, EventArgs e)
        {
            // 프로그램 종료 전 Finalize 처리
            CTESApplicationManager.Instance.FinishApplication();
        }
    }
}
