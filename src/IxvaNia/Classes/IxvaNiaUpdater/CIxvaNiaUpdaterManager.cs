using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using DraroVia;
using DraroVia.ELBEVELWindowsForm;
using DraroVia.ELBEVELComponents;

namespace IxvaNia.Classes.IxvaNiaUpdater
{
    class CIxvaNiaUpdaterManager : CTESGenericSingleton<CIxvaNiaUpdaterManager>
    {
        private List<FIxvaNiaUpdaterFileInfo> _latestGameLauncherUpdaterFileInfos = new List<FIxvaNiaUpdaterFileInfo>();
        private List<FIxvaNiaUpdaterFileInfo> _shouldUpdateGameLauncherUpdaterFileInfos = new List<FIxvaNiaUpdaterFileInfo>();

        // 업데이트 체크가 최초 1회 처리 되었는지 여부 확인
        private bool _isAlreadyCheckedOnce = false;
        public bool IsAlreadyCheckedOnce
        {
            get
            {
                return _isAlreadyCheckedOnce;
            }
            set
            {
                _isAlreadyCheckedOnce = value;
            }
        }
        
        /// <summary>
        /// 게임 런처 업데이터 매니저 초기화
        /// </summary>
        public void InitializeManager()
        {
        }

        /// <summary>
        /// 게임 런처 업데이터 매니저 마무리
        /// </summary>
        public void FinalizeManager()
        {
        }

        /// <summary>
        /// 최신 버전 게임 런처 업데이터 매니페스트 파일 파싱
        /// </summary>
        public bool ParseGameLauncherUpdaterManifest(string manifestFilename)
        {
            // 파일 존재 검증
            if (!File.Exists(manifestFilename))
            {
                return false;
            }

            try
            {
                // XML 로딩
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(manifestFilename);

                // 원하는 노드 가져오기
                XmlNode manifestDatasNode = xmlDocument.SelectSingleNode("ManifestDatas");

                // 노드가 존재하는지 확인
                if (manifestDatasNode == null)
                {
                    return false;
                }

                // 클리어 해준다
                _latestGameLauncherUpdaterFileInfos.Clear();

                // ManifestDatas 노드 내부탐색 차일드 처리
                XmlNodeList childLauncherDatas = manifestDatasNode.ChildNodes;

                // 차일드 개수 만큼 반복
                for (int i = 0; i < childLauncherDatas.Count; ++i)
                {
                    // 차일드 노드를 가져온다
                    XmlNode childNode = childLauncherDatas[i];

                    // 파일 이름을 가져온다
                    string launcherPath = childNode.Attributes["FileName"].Value;

                    // 파일 이름 변수를 떼어낸다
                    string launcherFilename = Path.GetFileName(launcherPath);

                    // 런처 파일 데이터를 정의한다
                    FIxvaNiaUpdaterFileInfo launcherFileData = new FIxvaNiaUpdaterFileInfo();
                    launcherFileData._fileName = launcherFilename;
                    launcherFileData._filePath = launcherPath;
                    launcherFileData._fileHash = childNode.Attributes["FileHash"].Value;
                    launcherFileData._fileBytes = Convert.ToDouble(childNode.Attributes["FileBytes"].Value);

                    // 최신 클라이언트 파일 리스트 정보에 넣는다
                    _latestGameLauncherUpdaterFileInfos.Add(launcherFileData);
                }

                // 파일 정보 파싱이 끝나면 매니페스트 파일을 삭제한다
                File.Delete(manifestFilename);
            }
            catch (Exception)
            {
                // 파일 정보 파싱 도중에 오류가 발생하면 되돌린다
                return false;
            }
            return true;
        }

        /// <summary>
        /// 최신 게임 런처 업데이터 파일 데이터를 가져온다
        /// </summary>
        public List<FIxvaNiaUpdaterFileInfo> GetLatestGameLauncherUpdaterFileInfos()
        {
            return _latestGameLauncherUpdaterFileInfos;
        }

        /// <summary>
        /// 업데이트 가능한 게임 런처 업데이터 파일 데이터를 주입한다
        /// </summary>
        public void SetShouldUpdateGameLauncherUpdaterFileInfos(List<FIxvaNiaUpdaterFileInfo> shouldUpdateGameLauncherUpdaterFileInfos)
        {
            _shouldUpdateGameLauncherUpdaterFileInfos = shouldUpdateGameLauncherUpdaterFileInfos;
        }

        /// <summary>
        /// 업데이트 가능한 게임 런처 업데이터 파일 데이터를 받아온다
        /// </summary>
        public List<FIxvaNiaUpdaterFileInfo> GetShouldUpdateGameLauncherUpdaterFileInfos()
        {
            return _shouldUpdateGameLauncherUpdaterFileInfos;
        }
    }
}
