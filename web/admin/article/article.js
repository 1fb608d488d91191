// 扩展字段的客户端处理(add.aspx、edit.aspx)：复选框列表写入隐藏域，文件字段上传为附件
function SetCbxList(id) {
    var boxes = document.getElementById('div' + id).getElementsByTagName('input'), values = [];
    for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) values.push(boxes[i].value);
    document.getElementById(id).value = values.join(',');
}

function FileUpload(id, title) {
    var data = new FormData(), xhr = new XMLHttpRequest(), bar = document.getElementById('bar' + id);
    data.append('fileid', 'file' + id);
    data.append('title', title);
    data.append('file' + id, document.getElementById('file' + id).files[0]);
    bar.innerHTML = '上传中...';
    xhr.onload = function () {
        var r = JSON.parse(xhr.responseText);
        bar.innerHTML = r.success ? '上传成功' : r.error;
        if (r.success) document.getElementById(id).value = r.text;
    };
    xhr.open('POST', '../attachment/attachajax.aspx?a=add_attachment');
    xhr.send(data);
}
