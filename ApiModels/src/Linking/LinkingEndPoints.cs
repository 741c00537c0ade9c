/*
 * Exposes the Linking routes as static async calls: each builds a relative URL carrying the
 * language and, where needed, the organization id in its query string, then passes it to
 * HttpHelper typed to return a ResponseModel.
 */
using Draveza.ClassLib;

namespace Api.Models.Linking;

public static class LinkingEndPoints {
    public static async Task<ResponseModel> GetOrganizations(string Lang)
    {
        return await HttpHelper.Get<ResponseModel>($"Linking/GetOrganizations?Lang={Lang}");
    }

    public static async Task<ResponseModel> GetTaxTypes(string Lang, Guid OrganizationId)
    {
        return await HttpHelper.Get<ResponseModel>($"Linking/GetTaxTypes?Lang={Lang}&OrganizationId={OrganizationId}");
    }

    public static async Task<ResponseModel> GetChartOfAccounts(string Lang, Guid OrganizationId)
    {
        return await HttpHelper.Get<ResponseModel>($"Linking/GetChartOfAccounts?Lang={Lang}&OrganizationId={OrganizationId}");
    }

    /// <summary>
    /// This is the only call that sends a body: the PosDeporting record goes to HttpHelper.Post
    /// with the same query parameters.
    /// </summary>
    public static async Task<ResponseModel> PosDeporting(string Lang, Guid OrganizationId,PosDeporting NewRecord)
    {
        return await HttpHelper.Post<ResponseModel>($"Linking/PosDeporting?Lang={Lang}&OrganizationId={OrganizationId}",NewRecord);
    }
}
