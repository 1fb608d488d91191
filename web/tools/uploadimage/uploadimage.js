// 图片管理控件 QuareNor.Pack.Upload.UploadImage 的客户端脚本：选择、预览、插入图片，及回发 CreateFolder/DeleteFolder/DeleteImage/CutImage/UploadImage/GoToFolder
var Obvalor_Selected = null, Obvalor_Folder = '', Obvalor_Image = null;
function $id(id) { return document.getElementById(id); }
function Obvalor_Post(arg) { __doPostBack('ObvalorImageGallery', arg); }
function SwapDiv(n) {
    var divs = ['ObvalorImageGallery', 'loadfilesdiv', 'statusdiv'], tabs = ['span2', 'span1', 'span3'];
    for (var i = 0; i < 3; i++) {
        $id(divs[i]).className = i == n - 1 ? 'frm_show' : 'frm_hid';
        $id(tabs[i]).className = i == n - 1 ? 'select_span' : 'unselect_span';
    }
}
function SetWater() { $id('cmdIsWaterImage').checked = !$id('cmdIsWaterImage').checked; }
function SetThumbnail() { $id('cmdIsThumbnail').checked = !$id('cmdIsThumbnail').checked; }
function Obvalor_Select(el, msg, isFolder) {
    if (Obvalor_Selected) Obvalor_Selected.style.backgroundColor = '';
    Obvalor_Selected = el;
    el.style.backgroundColor = '#cde';
    $id('img_feedback_message').value = msg;
    $id('command_DeleteFolderButton').style.display = isFolder && Obvalor_Folder ? '' : 'none';
    $id('command_DeleteImageButton').style.display = isFolder ? 'none' : '';
    $id('btnCut').disabled = isFolder || !$id('img_dim_original').checked;
}
function Obvalor_FolderClick(el, name) { Obvalor_Folder = name || ''; Obvalor_Image = null; Obvalor_Select(el, name || '向上', true); }
function Obvalor_GoToFolder(id, from, to) { Obvalor_Post('GoToFolder:' + to); }
function Obvalor_PreviewImage(id, path, name, size) {
    Obvalor_Image = { path: path, name: name };
    Obvalor_Folder = '';
    Obvalor_Select($id(id), name + ' (' + size + ')', false);
    var img = $id('img_preview');
    img.onload = function () { $id('img_width_custom').value = img.width; $id('img_height_custom').value = img.height; };
    img.src = path + '/' + name;
}
function Obvalor_CreateFolder(id) { var n = $id('command_NewFolderName').value; if (n) Obvalor_Post('CreateFolder:' + n); }
function Obvalor_DeleteFolder(id) { if (Obvalor_Folder) Obvalor_Post('DeleteFolder:' + Obvalor_Folder); }
function Obvalor_DeleteImage(id) { if (Obvalor_Image && confirm('确定删除图片 ' + Obvalor_Image.name + ' 吗?')) Obvalor_Post('DeleteImage:' + Obvalor_Image.name); }
function Obvalor_CutImage(id) { if (Obvalor_Image) Obvalor_Post('CutImage:' + Obvalor_Image.name + ':' + $id('cut_pos').value); }
function UploadImages() {
    $id('uploadState').style.display = '';
    Obvalor_Post('UploadImage:' + $id('cmdIsWaterImage').checked + ',' + $id('cmdIsThumbnail').checked);
}
function AddFile() {
    var f = document.createElement('input');
    f.type = 'file';
    f.name = 'file' + $id('filesdiv').childNodes.length;
    $id('filesdiv').appendChild(f);
}
function ReSetFile() { $id('filesdiv').innerHTML = ''; }
function RefreshFile() { Obvalor_Post('GoToFolder:' + $id('__CURRENTPATH').value); }
function Obvalor_DimensionChange(r) {
    $id('cut_pos').disabled = r.id != 'img_dim_original';
    $id('img_percentage').disabled = r.id != 'img_dim_percentage';
    $id('btnCut').disabled = !Obvalor_Image || r.id != 'img_dim_original';
}
function Obvalor_ResizeImage() {
    var p = $id('cut_pos').value.split(','), c = $id('cut_img');
    c.style.left = p[0] + 'px'; c.style.top = p[1] + 'px'; c.style.width = p[2] + 'px'; c.style.height = p[3] + 'px';
}
function Obvalor_UpdatePreview(el) {
    var w = $id('img_width_custom'), h = $id('img_height_custom'), img = $id('img_preview');
    if (!$id('img_lockRatio').checked || !img.width || !img.height) return;
    if (el == w) h.value = Math.round(w.value * img.height / img.width);
    if (el == h) w.value = Math.round(h.value * img.width / img.height);
}
function Obvalor_PreviewImageSrc() {
    var on = $id('img_web_cbx').checked;
    $id('img_web_url').disabled = !on;
    if (on) $id('img_preview').src = $id('img_web_url').value;
}
function Obvalor_InsertImage(obj, type) {
    var url = $id('img_web_cbx').checked ? $id('img_web_url').value : Obvalor_Image ? Obvalor_Image.path + '/' + Obvalor_Image.name : '';
    var w = window.opener || window.parent;
    if (!url || !obj || !w || w == window) return;
    var html = '<img src="' + url + '"', img = $id('img_preview'), pct = $id('img_percentage').value;
    if ($id('img_dim_custom').checked) html += ' width="' + $id('img_width_custom').value + '" height="' + $id('img_height_custom').value + '"';
    if ($id('img_dim_percentage').checked && pct) html += ' width="' + Math.round(img.width * pct / 100) + '"';
    var attrs = ['align', 'border', 'vspace', 'hspace', 'alt'];
    for (var i = 0; i < attrs.length; i++) if ($id('img_' + attrs[i]).value) html += ' ' + attrs[i] + '="' + $id('img_' + attrs[i]).value + '"';
    html += ' />';
    if (type == 'text') w.document.getElementById(obj).value = url;
    else if (type == 'function') w[obj](url);
    else if (type == 'func-obj') w[obj](html);
    else w.document.getElementById(obj).value += html;
}
