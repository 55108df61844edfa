/*
 * Holds the player's companies in a list, rebuilding each one from saved CompanyData or starting
 * empty. Each company is looked up by its typeid, which serves as its id everywhere else. The
 * daily pass settles every company and then trims staff to the capacity its houses allow. The
 * money sum is what PlayerInfo uses to recompute fixed money.
 */
using Google.Protobuf.Collections;
using MellaZo;
using SaveDataPacket;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CompanyManage
{

    #region 事件

    /// <summary>
    /// Raised with the new company's typeid each time a company is added.
    /// </summary>
    public Action<string> JudgeCreateCom;
    #endregion

    public List<Company> productLine;
    private PlayerInfo play;

    public CompanyManage(PlayerInfo player, RepeatedField<CompanyData> data)
    {
        play = player;
        productLine = new List<Company>();
        for (int i = 0; i < data.Count; i++)
        {
            Company company = new Company(data[i], play);
            productLine.Add(company);
        }
    }
    public CompanyManage(PlayerInfo player)
    {
        play = player;
        productLine = new List<Company>();
    }

    public List<CompanyData> Save()
    {
        List<CompanyData> data = new List<CompanyData>();
        for (int i = 0; i < productLine.Count; i++)
        {
            CompanyData com = productLine[i].Save();
            data.Add(com);
        }
        return data;
    }

    /// <summary>
    /// Does not check for an existing company of the same typeid; GetComById returns only the first
    /// match.
    /// </summary>
    public void AddIndustry(Company ind)
    {
        productLine.Add(ind);
        if (JudgeCreateCom != null)
        {
            JudgeCreateCom(ind.typeid);
        }
    }

    public bool isHaveTypeCom(string typeid)
    {
        for (int i = 0; i < productLine.Count; i++)
        {
            if (productLine[i].typeid == typeid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each company is settled first. If its staff then exceeds GetCanStaffs, SetStaffLeave
    /// receives both counts, for example 12 staff against 10 places.
    /// </summary>
    public void AccountsAllIndustry()
    {
        for (int i = 0; i < productLine.Count; i++)
        {
            productLine[i].AettleAccounts();
            int staff = productLine[i].GetAllStaff();
            int cstaff = productLine[i].GetCanStaffs();
            if (staff > cstaff)
            {
                productLine[i].SetStaffLeave(staff, cstaff);
            }
        }
    }

    /// <summary>
    /// 席位固定资金
    /// </summary>
    /// <returns></returns>
    public double GetAllMinMoney()
    {
        double all = 0;
        for (int i = 0; i < productLine.Count; i++)
        {
            all += productLine[i].money;
        }
        return all;
    }

    /// <summary>
    /// Returns null when no company has that typeid, and callers such as UseCollect test for this
    /// before using the result.
    /// </summary>
    public Company GetComById(string id)
    {
        for (int i = 0; i < productLine.Count; i++)
        {
            if (productLine[i].typeid == id)
            {
                return productLine[i];
            }
        }
        return null;
    }
}
