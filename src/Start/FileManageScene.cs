namespace Start
{
    public static class FileManageScene
    {
        public static void Build()
        {
            Shared.Build();
        }
    }
}
