/*
 * Loads five textures per tournament (background, winner chip, in-game chip, lobby prize, in-game
 * prize) for every entry in the DataMap tournament list. When the cache folder under
 * persistentDataPath + "/tm/" exists it reads cached PNGs; otherwise it downloads them and writes
 * them there. Initialilze rebuilds the value-object list, sets the completion target to five times
 * the tournament count, stores the callback, then starts the local or the server path. Each slot
 * reports to LoadCountCheck when it is skipped, read from disk or its download finishes, and the
 * callback runs once the count reaches the target. GetTmTexture then serves the loaded textures by
 * tournament code and slot.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Tournament : MonoBehaviour
{
    private FileCheckerTm _fileChecker;
    private DownloadTexture _downloader;

    private int _loadCount;
    /// <summary>
    /// Five slots per tournament: with 4 tournaments the callback waits for 20 reports.
    /// </summary>
    private int _loadCountTarget;
    private System.Action _onCompletedLoad;
    /// <summary>
    /// Value objects keyed by tournament code string; rebuilt by InitilizeVoList and also grown by
    /// HasTournament for unknown codes.
    /// </summary>
    private List<TournamentVO> _tmVoList = new List<TournamentVO>();

    private readonly string _rootDir = "/tm/";
    /// <summary>
    /// PlayerPrefs key whose positive value records that creating the cache folder has already been
    /// attempted once.
    /// </summary>
    private readonly string KEY_TM_SAVE = "KEY_TM_SAVE";

    /// <summary>
    /// The callback is cleared after it runs, so counts past the target do not run it again. With
    /// an empty tournament list no slot is processed, so Initialilze runs the check once itself.
    /// </summary>
    private void LoadCountCheck()
    {
        _loadCount++;
        if( _loadCount >= _loadCountTarget)
        {
            if (_onCompletedLoad != null)
            {
                _onCompletedLoad();

                _onCompletedLoad = null;
            }
        }       
    }

    public void Initialilze(System.Action onCompletedLoad)
    {
        // The list is rebuilt first because the target below is derived from its count.
        InitilizeVoList();

        _loadCount = 0;
        _loadCountTarget = _tmVoList.Count * 5;

        _onCompletedLoad = onCompletedLoad;

        // With no tournaments no slot will ever report, so the check runs here once: the count
        // becomes 1, which is at least 0, and the callback fires immediately.
        if (_loadCountTarget == 0)
        {
            LoadCountCheck();
        }

        // Loading starts only after the callback is stored, so reports from the synchronous local
        // reads are counted toward it.
        InitilizeLocalResources();
    }

    private void InitilizeVoList()
    {
        _tmVoList.Clear();

        List<TaldaLor.Protocol.TOURNAMENT_INFO> _tmList = Singleton<DataMap>.Instance.Tournaments.tournamentsList;

        foreach (TaldaLor.Protocol.TOURNAMENT_INFO item in _tmList)
        {
            _tmVoList.Add(new TournamentVO(item.tm_code + ""));
        }

    }

    private void InitilizeLocalResources()
    {
        // The folder's presence alone selects the local path; single missing files are still
        // downloaded per slot in SetDataLocal.
        if (HasRootDirectory())
        {
            SetLoadData();
        }
        else
        {
            // 한 번 폴더가 없으면 생성 대기
            if (PlayerPrefs.GetInt(KEY_TM_SAVE) <= 0)
            {
                //강제로 폴더를 한 번 읽어서 만들도록 한다.
                PlayerPrefs.SetInt(KEY_TM_SAVE, 100);

                try
                {
                    // Directory.CreateDirectory makes every missing folder along the path, so the
                    // root cache folder is created as the parent of a "1.txt" entry; any exception
                    // is ignored.
                    Directory.CreateDirectory(Path.Combine(GetFilePath(), "1.txt"));
                }
                catch (System.Exception)
                {
                }
                Debug.Log(GetFilePath());
            }

            //폴더가 없으면 서버에서 받아온다
            SetLoadDataServer();
        }
    }

    private void SetLoadData()
    {
        List<TaldaLor.Protocol.TOURNAMENT_INFO> _tmList = Singleton<DataMap>.Instance.Tournaments.tournamentsList;
        for (int i = 0; i < _tmList.Count; i++)
        {
            TaldaLor.Protocol.TOURNAMENT_INFO item = _tmList[i];
            TournamentVO vo = GetTournament(item.tm_code + "");

            SetDataLocal(item.bg_image, vo, TypeTmTexture.BG);
            SetDataLocal(item.chip_image, vo, TypeTmTexture.CHIP_WINNER);
            SetDataLocal(item.tm_chip_image, vo, TypeTmTexture.CHIP_GAME);
            // The same prize_image URL fills both the lobby and the in-game prize slots, and each
            // is counted separately toward the target.
            SetDataLocal(item.prize_image, vo, TypeTmTexture.PRIZE_LOBBY);
            SetDataLocal(item.prize_image, vo, TypeTmTexture.PRIZE_INGAME);
        }
    }

    private void SetDataLocal(string url, TournamentVO vo, TypeTmTexture type)
    {
        //.. PNG 파일이 아니라면
        if (string.IsNullOrEmpty(url) || !url.Contains(".png"))
        {
            // Skipped slots still count, otherwise the target could not be reached.
            LoadCountCheck();
            return;
        }


        // The cache file name is the text after the last '/': "a/b/bg.png" gives "bg.png".
        string[] _urlSplit = url.Split('/');
        if (HasFiles(_urlSplit[_urlSplit.Length - 1]))
        {
            // LoadImage itself makes this slot's LoadCountCheck report.
            byte[] test = LoadImage(Path.Combine(GetFilePath(), _urlSplit[_urlSplit.Length - 1]));

            // The 1x1 size is a placeholder; Texture2D.LoadImage resizes the texture to the
            // decoded PNG's dimensions.
            Texture2D tex = new Texture2D(1, 1);
            tex.LoadImage(test);

            vo.SetDataTm(tex, type);

        }
        else
        {
            //폴더에 파일이 없으면 서버에서 받아온다
            SetLoadTexture(url, vo, type);

        }
    }

    private void SetLoadDataServer()
    {
        List<TaldaLor.Protocol.TOURNAMENT_INFO> _tmList = Singleton<DataMap>.Instance.Tournaments.tournamentsList;
        for (int i = 0; i < _tmList.Count; i++)
        {
            TaldaLor.Protocol.TOURNAMENT_INFO item = _tmList[i];
            TournamentVO vo = GetTournament(item.tm_code + "");

            // Same five-slot order as SetDataLocal, but every PNG slot is downloaded whatever is
            // already on disk.
            SetLoadTexture(item.bg_image, vo, TypeTmTexture.BG);
            SetLoadTexture(item.chip_image, vo, TypeTmTexture.CHIP_WINNER);
            SetLoadTexture(item.tm_chip_image, vo, TypeTmTexture.CHIP_GAME);
            SetLoadTexture(item.prize_image, vo, TypeTmTexture.PRIZE_LOBBY);
            SetLoadTexture(item.prize_image, vo, TypeTmTexture.PRIZE_INGAME);
        }
    }

    public Texture2D GetTmTexture(string tmCode, TypeTmTexture type)
    {
        Texture2D tex2d = null;

        // HasTournament creates and stores an empty value object for an unknown code, so vo is
        // never null here and a slot that has not loaded returns null.
        TournamentVO vo = HasTournament(tmCode);

        switch (type)
        {
            case TypeTmTexture.BG:          { tex2d = vo.Bg; } break;
            case TypeTmTexture.CHIP_WINNER: { tex2d = vo.ChipWinner; } break;
            case TypeTmTexture.CHIP_GAME:   { tex2d = vo.ChipInGame; } break;
            case TypeTmTexture.PRIZE_LOBBY: { tex2d = vo.PrizeLobby; } break;
            case TypeTmTexture.PRIZE_INGAME:{ tex2d = vo.PrizeInGame; } break;
        }           

        return tex2d;
    }

    private TournamentVO HasTournament(string key)
    {
        TournamentVO vo = GetTournament(key);

        if (vo == null)
        {
            vo = new TournamentVO(key);
            _tmVoList.Add(vo);
        }

        return vo;
    }

    private TournamentVO GetTournament(string key)
    {
        foreach (TournamentVO item in _tmVoList)
        {
            if (item.Key.Equals(key))
                return item;
        }
        return null;
    }

    public void SetLoadTexture(string url, TournamentVO vo, TypeTmTexture type)
    {
        //.. PNG 파일이 아니라면
        if (string.IsNullOrEmpty(url) || !url.Contains(".png"))
        {
            LoadCountCheck();
            return;
        }

        string[] _urlSplit = url.Split('/');
        // The save path uses only the URL's last segment, so two URLs ending in the same file name
        // share one cache file.
        string savePath = Path.Combine(GetFilePath(), _urlSplit[_urlSplit.Length - 1]);

        // 서버로 부터 받아옴
        StartCoroutine(DownloadImage(url, savePath, vo, type));
    }

    /// <summary>
    /// Each call makes one request and ends with exactly one LoadCountCheck, on success or on
    /// error.
    /// </summary>
    IEnumerator DownloadImage(string url, string savePath, TournamentVO vo, TypeTmTexture type)
    {
        WWW www = new WWW(url);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D tex = new Texture2D(1, 1);
            // The raw response bytes are decoded here and written to disk unchanged, so later
            // local reads decode the same PNG data.
            tex.LoadImage(www.bytes);

            vo.SetDataTm(tex, type);

            SaveImage(savePath, www.bytes);
        }
        else
        {
            Debug.Log("Error: " + www.error + " // " + url);
        }
        // Dispose and count run on both branches, so a failed download still advances the count.
        www.Dispose();
        LoadCountCheck();
    }





    #region file

    private void SaveImage(string path, byte[] imageBytes){

        //Create Directory if it does not exist
        if (!Directory.Exists(Path.GetDirectoryName(path))){
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }

        // Write failures are logged and swallowed; the texture already set on the value object
        // stays.
        try
        {
            File.WriteAllBytes(path, imageBytes);
            Debug.Log("Saved Data to: " + path.Replace("/", "\\"));
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("Failed To Save Data to: " + path.Replace("/", "\\"));
            Debug.LogWarning("Error: " + e.Message);
        }
    }  

    /// <summary>
    /// Reports LoadCountCheck only once a read is attempted; the early returns for a missing folder
    /// or file give null without reporting.
    /// </summary>
    private byte[] LoadImage(string path){

        byte[] bytes = null;

        //Exit if Directory or File does not exist
        if (!Directory.Exists(Path.GetDirectoryName(path)))
        {
            Debug.LogWarning("Directory does not exist");
            return null;
        }

        if (!File.Exists(path))
        {
            Debug.Log("File does not exist");
            return null;
        }

        try
        {
            bytes = File.ReadAllBytes(path);
            Debug.Log("Loaded Data from: " + path.Replace("/", "\\"));
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("Failed To Load Data from: " + path.Replace("/", "\\"));
            Debug.LogWarning("Error: " + e.Message);
        }

        // Counted even when the read throws, in which case bytes stays null.
        LoadCountCheck();

        return bytes;
    }

    private string GetFilePath()
    {
        return Application.persistentDataPath + _rootDir;
    }

    private bool HasRootDirectory()
    {
        return Directory.Exists(GetFilePath());
    }

    private bool HasFiles(string fileUrl)
    {
        string[] _urlSplit = fileUrl.Split('/');

        return File.Exists(Path.Combine(GetFilePath(), _urlSplit[_urlSplit.Length - 1]));
    }

    #endregion
}
