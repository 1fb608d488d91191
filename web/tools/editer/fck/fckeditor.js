// Stand-in for the FCKeditor client script (the editor cannot be had here): new FCKeditor(name) keeps the
// page's text area as the editor; ReplaceTextarea() only sizes it, so its text is what the form posts.
function FCKeditor(instanceName, width, height, toolbarSet, value) {
    this.InstanceName = instanceName;
    this.Width = width || '100%';
    this.Height = height || 200;
    this.ToolbarSet = toolbarSet || 'Default';
    this.Value = value || '';
    this.BasePath = '/Tools/Editer/fck/';
}

FCKeditor.prototype.ReplaceTextarea = function () {
    var area = document.getElementById(this.InstanceName) || document.getElementsByName(this.InstanceName)[0];
    if (!area) return;
    area.style.width = isNaN(this.Width) ? this.Width : this.Width + 'px';
    area.style.height = isNaN(this.Height) ? this.Height : this.Height + 'px';
    if (this.Value && !area.value) area.value = this.Value;
};
