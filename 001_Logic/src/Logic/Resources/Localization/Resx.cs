namespace time.track.logic.Resources.Localization
{
    /// <summary>
    ///     The application's texts (pt-PT).
    /// </summary>
    public class Resx
    {
        public static string Cities => "Cidades";
        public static string CityOfWork => "Cidade de trabalho";
        public static string Competencies => "Competências";
        public static string Contingents => "Contingentes";
        public static string Contracts => "Contratos";
        public static string DeletedSuccessfullyPersonalized => "{0}: eliminado com sucesso.";
        public static string EncryptDatabase => "A encriptar a base de dados...";
        public static string Error => "Erro";
        public static string ErrorConnectingToTheDatabaseCheckTheConnectionAndRestartTheApplication => "Erro ao ligar à base de dados. Verifique a ligação e reinicie a aplicação.";
        public static string ErrorEncryptDatabaseContactSupport => "Erro ao encriptar a base de dados. Contacte o suporte.";
        public static string Information => "Informação";
        public static string InitialisingParameters => "A iniciar os parâmetros...";
        public static string InitialisingSoftware => "A iniciar o software...";
        public static string LicenseHasExpiredContactTheManufacturerToRenewTheLicense => "A licença expirou. Contacte o fabricante para renovar a licença.";
        public static string LoginCancelled => "Início de sessão cancelado.";
        public static string OperationalRequirement => "Requisito operacional";
        public static string OperationalSkills => "Requisitos operacionais";
        public static string ProfessionalCategory => "Categorias profissionais";
        public static string Qualifications => "Habilitações";
        public static string TheApplicationIsAlreadyRunning => "A aplicação já está em execução.";
        public static string TheLicenceWasNotActivated => "A licença não foi activada.";
        public static string TheSoftwareWillRestartForItComesIntoUse => "O software vai reiniciar para que entre em uso.";
        public static string ThereAreProblemsConnectingToTheDatabasePleaseTryAgainLater => "Há problemas na ligação à base de dados. Tente mais tarde.";
        public static string Warning => "Aviso";
        public static string YouDoNotHavePermissionToUseTheApplication => "Não tem permissão para usar a aplicação.";
        public static string YouHaveToChooseALineToDelete => "Tem de escolher uma linha para eliminar.";
        public static string YourLicenceHasBeenUpdated => "A sua licença foi actualizada.";
    }
}
