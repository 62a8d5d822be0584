using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Smoke
{
    [Fact]
    public void ResourcesAreBeside()
    {
        Assert.Equal(2, CoreLanguageSystem.supportedLanguages.Length);
        Assert.NotNull(ResourceSupplier.LoadGameObject("book_static/FullscreenBackground"));
        Assert.NotNull(Resources.Load("book_static/fonts/Verdana Bold", typeof(Font)));
    }
}
