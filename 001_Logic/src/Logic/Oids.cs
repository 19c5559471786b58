using System;

namespace time.track.logic
{
    public static class Oids
    {
        public static readonly Guid idAcademicDegree = new Guid("b6076a1f-f6ae-45d4-bf3d-9f5077c37a2d");
        public static readonly Guid idCity = new Guid("459b245b-cbfc-4dda-85a0-88709565884e");
        public static readonly Guid idDevices = new Guid("1b427d1e-48e0-43b4-b960-30020af78eaa");
        public static readonly Guid idDoors = new Guid("1fe88d71-2e73-4b37-a992-d3e954dc214e");
        public static readonly Guid idUsers = new Guid("15645233-1200-4890-af99-a7ddac85de42");
        public static readonly Guid idSchedules = new Guid("0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af");

        public static readonly Guid idRolesAdmin = new Guid("dfc16919-3a12-4104-b5f4-ab7a52edd0ee");
        public static readonly Guid idRolesEmployee = new Guid("1eeecb80-adba-434c-8ac9-027c02991156");
        public static readonly Guid idRolesEmployeeMarketing = new Guid("7dc5c9ba-1c1e-43cc-ab2c-ed176dce9048");

        public static readonly Guid idMovimentsDirectionEntryExit = new Guid("1ac88a65-5d96-4e8a-a931-f2778e74c84c");
        public static readonly Guid idMovimentsTypeEntryWork = new Guid("47dbbf47-5a16-4c7b-85eb-f85f88e83cce");
        public static readonly Guid idMovimentsTypeEntryExtraHours = new Guid("efbee471-0088-4938-b963-2d3ef7b63a55");
        public static readonly Guid idMovimentsTypeEntryAfterBreak = new Guid("e1129b5a-e175-4e50-8a4c-01a4f89d5a53");
        public static readonly Guid idMovimentsTypeExitForBreak = new Guid("0570cc01-35b1-4060-a64b-dc047fcb5276");
        public static readonly Guid idMovimentsTypeExitWork = new Guid("15fdeb65-f005-4af2-bce3-b65007b2044a");
        public static readonly Guid idMovimentsTypeExitExtraHours = new Guid("537680e4-965b-4464-a75d-9571fca36bb5");
        public static readonly Guid idMovimentsTypeExitToExteriorWork = new Guid("cb510854-54bf-48b0-b406-f67efcfb4243");
        public static readonly Guid idMovimentsTypeTaskStart = new Guid("84d060d0-e5a8-45f9-b867-5f3553d9418c");
        public static readonly Guid idMovimentsTypeTaskStop = new Guid("c7d29c98-20a2-4316-8604-1270242acd99");

        public static readonly Guid idReasonsFault = new Guid("64696ecc-4ffd-4e76-b646-67b947444cbb");
        public static readonly Guid idReasonsLate = new Guid("de0032ab-357b-42e9-9188-d61592dbe2c5");
        public static readonly Guid idReasonsEarlyExit = new Guid("64696ecc-4ffd-4e76-b646-67b947444cbe");
        public static readonly Guid idReasonsHoursPackage = new Guid("ecc9338f-64ed-4ce0-84df-4be195cd4757");
        public static readonly Guid idReasonsPackageExtraHours = new Guid("28e78659-e182-484f-9a16-3db0aaffd012");
        public static readonly Guid idReasonsMonthAbsence = new Guid("5550d629-5eb2-4fd6-8a2e-590f7653289c");

        public static readonly Guid idFunctionstimetrackPortalDashboard = new Guid("2ffadb3c-0845-45dc-a4fb-c8136cc7f584");
        public static readonly Guid idFunctionstimetrackPortalMovimentsRead = new Guid("502c1d34-97e9-4162-b905-e257e4cc6c58");
        public static readonly Guid idFunctionstimetrackPortalMovimentsUpdate = new Guid("a4d66341-88ad-4cc7-9cc4-b1264c56539c");
        public static readonly Guid idFunctionstimetrackPortalDayResume = new Guid("7ab5979e-6bff-49cf-88c8-beb831ab25c3");
        public static readonly Guid idFunctionstimetrackPortalMonthResume = new Guid("b0e19859-bbb3-44c7-8d69-b40b25ec0664");
        public static readonly Guid idFunctionstimetrackPortalTrackingRequests = new Guid("ffabbbbf-899a-48d2-92c1-d1d83951b5ed");
        public static readonly Guid idFunctionstimetrackPortalAbsencesRead = new Guid("f6097f47-bd4c-4d0a-a95b-fd4f2e357839");
        public static readonly Guid idFunctionstimetrackPortalVacationsRead = new Guid("229980ea-2d02-4bff-9c3f-b11479d593c8");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsChangePassword = new Guid("3c6deeae-1fd9-48ad-856c-7252183cad86");
        public static readonly Guid idFunctionstimetrackPortalMaterialRequisition = new Guid("42c27643-91f4-464d-a871-e69be7eaef0c");

        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkills = new Guid("4c3f4c57-f27a-4497-b545-5a77719b6861");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsCreate = new Guid("17265397-c774-424e-8f19-0fd36170f061");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsUpdate = new Guid("584c4946-421a-4b15-97c7-a24c7d9948e9");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesSkillsDelete = new Guid("2023457e-3f7f-4593-a189-f485dab310b3");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualifications = new Guid("b38147a7-427f-489c-a057-6e23f4e33841");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsCreate = new Guid("aadad354-3d8e-401f-a397-a63307923033");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsUpdate = new Guid("ee2c79c7-1759-42cf-adb1-5eca283b2811");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesQualificationsDelete = new Guid("e3392a1c-d4a6-4cef-918f-2507917cf7c9");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategory = new Guid("cf486ef3-8878-48a7-be54-05a8efeaa1f4");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategoryCreate = new Guid("74f51bcd-51ec-4d8d-8770-d906ad4e889c");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategoryUpdate = new Guid("0750e7ee-25ce-4cc8-aa14-fd67b7204fbe");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesProfessionalCategoryDelete = new Guid("9dffdae2-5619-4c9b-a9d8-192c2923c571");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirements = new Guid("3db412a4-a533-490d-866a-a2e095978e26");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirementsCreate = new Guid("67fcd93b-65a2-4f7a-82de-618d1886d3bd");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirementsUpdate = new Guid("671b21a6-eebe-45a0-b2aa-a912cf60ccf7");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesOperationalRequirementsDelete = new Guid("f614d651-9e38-47f7-8d27-eadd103ce7ad");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCities = new Guid("e9f14511-256b-43ce-a4e8-f034ac611769");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesCreate = new Guid("ce5dc821-b396-4555-8072-6e885129e942");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesUpdate = new Guid("9553f1be-f673-4d26-88ab-0bf27de1ad09");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesCitiesDelete = new Guid("791b66da-9220-44a4-a08f-e53b27f6ed0e");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingents = new Guid("212e49d0-57c4-4fef-a011-740a081f2ddf");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingentsCreate = new Guid("572ba86c-0108-42ce-b806-99134636b004");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingentsUpdate = new Guid("0680a84f-5400-499b-8b6a-f44df0d9a9fb");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContingentsDelete = new Guid("aed06ff3-8ae7-42eb-bb9d-0ff968b87736");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContracts = new Guid("80e93a96-e6a4-4842-a16f-6f9f33866a3b");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContractsCreate = new Guid("e6c4db8a-e276-469c-81aa-f418ff18289a");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContractsUpdate = new Guid("740766f2-2634-47cd-8364-46881f2ef9fe");
        public static readonly Guid idFunctionstimetrackPortalConfigurationsAuxiliaryTablesContractsDelete = new Guid("ebde3211-64cd-47a7-9ce4-b03ade42c2a8");
    }
}
